/*
 * Edits a single ContactTitle, and the Id and Name properties read and write straight through to
 * the wrapped model and raise change notifications. Initialize must run before the view binds
 * SaveCommand, which is enabled only once Name has at least two characters. Saving sends the model
 * to AppContext.Current, copies back the returned Id when a result comes back, and then calls
 * CloseAction. The command path logs and shows errors itself, while the Task overload lets them
 * propagate to its caller.
 */
using System;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.ViewModel
{
	public class ContactTitleViewModel : ViewModelBase
    {
		public RelayCommand SaveCommand { get; set; }
		
		#region Custom Properties
		private ContactTitle _contacttitle;



		public ContactTitle ContactTitle
		{
			get
			{
				return _contacttitle;
			}
			set
			{
				_contacttitle = value;
				RaisePropertyChanged("ContactTitle");
			}
		}



		public int Id
		{
			get
			{
				return _contacttitle.Id;
			}
			set
			{
				_contacttitle.Id = value;
				RaisePropertyChanged("Id");
			}
		}



		public string Name
		{
			get
			{
				return _contacttitle.Name;
			}
			set
			{
				_contacttitle.Name = value;
				RaisePropertyChanged("Name");
			}
		}


        #endregion

        public override object Initialize(Dictionary<string, object> items = null)
        {            
            SaveCommand = new RelayCommand(Save, param => Name != null && Name.Length >= 2);

            return this;
        }
        public override async void Save(object obj)
        {
            ContactTitle title;
            try
            {
                title = await AppContext.Current.SaveContactTitleAsync(_contacttitle);
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                MiteNia.Common.Util.Utility.AlerteError(ex.Message);
                return;
            }

			// A null result leaves Id unchanged, and CloseAction still runs.
			if (title != null) Id = title.Id;
            CloseAction();
        }
        public override async Task Save()
        {
			var title = await AppContext.Current.SaveContactTitleAsync(_contacttitle);
			if (title != null) Id = title.Id;
        }
		public ContactTitleViewModel()
		{
			_contacttitle = new ContactTitle();
		}
    }
}

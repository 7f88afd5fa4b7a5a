/*
 * Edits one legal status. Id and Name read and write straight through to the wrapped LegalStatus,
 * and Save persists it through the service, copies back the returned Id and then calls
 * CloseAction. SaveCommand exists only after Initialize has run.
 */
using System;
using System.Collections.Generic;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System.ComponentModel.DataAnnotations;

namespace MiteNia.WPF.Gestion.ViewModel
{
	public class LegalStatusViewModel : ViewModelBase
	{
        #region Variables

        private LegalStatus _legalStatus;

        #endregion

        #region Commands

        public RelayCommand SaveCommand { get; set; }

        #endregion

        #region Properties

        public LegalStatus LegalStatus
        {
            get { return _legalStatus; }
            set { _legalStatus = value; RaisePropertyChanged(); }
        }

        public int Id
        {
            get { return _legalStatus.Id; }
            set { _legalStatus.Id = value; RaisePropertyChanged(); }
        }

        public string Name
        {
            get { return _legalStatus.Name; }
            set { _legalStatus.Name = value; RaisePropertyChanged(); }
        }

        #endregion

        #region Constructors

        public LegalStatusViewModel()
        {
            _legalStatus = new LegalStatus();
        }

        /// <summary>
        /// The given object is wrapped as is, so edits made through Id and Name change that same
        /// instance.
        /// </summary>
        public LegalStatusViewModel(LegalStatus legal)
        {
            _legalStatus = legal;
        }

        #endregion

        #region Public Methods

        public override object Initialize(Dictionary<string, object> items = null)
        {
            // Saving is enabled only when Name has at least two characters. "SA" passes, while "S"
            // and null do not.
            SaveCommand = new RelayCommand(Save, param => Name != null && Name.Length >= 2);

            return this;
        }

        /// <summary>
        /// The method is async void, so it returns to the command at the first await and the save
        /// completes later.
        /// </summary>
        public override async void Save(object obj)
        {
            LegalStatus status;
            try
            {
                status = await AppContext.Current.SaveLegalStatusAsync(_legalStatus);
            }
            catch (Exception ex)
            {
                // On failure the error is logged and shown, and the method returns before
                // CloseAction, so the editor is not closed.
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                MiteNia.Common.Util.Utility.AlerteError(ex.Message);
                return;
            }

            // The Id goes through the property, so the wrapped object gets the stored Id and
            // bindings are notified.
            if (status != null)
                Id = status.Id;

            CloseAction();
        }

        #endregion
    }
}

/*
 * Wraps one Packaging record so a WPF view can bind to its Id, Name and Alias. Each setter writes
 * straight into the wrapped object, so the record exposed through Packaging carries every edit and
 * can be handed to the save service as it is. The packaging list model builds and wires these
 * instances, and Initialize does no setup of its own.
 */
using System.Collections.Generic;
using MiteNia.Common;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System.Windows;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class PackagingViewModel : ViewModelBase
    {
        private Packaging _packaging;

        #region Properties

        public RelayCommand NewCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public Packaging Packaging => _packaging;

        public int Id
        {
            get { return _packaging.Id; }
            set
            {
                _packaging.Id = value;
                RaisePropertyChanged("Id", false);
            }
        }

        public string Name
        {
            get { return _packaging.Name; }
            set
            {
                _packaging.Name = value;
                RaisePropertyChanged("Name", false);
            }
        }

        public string Alias
        {
            get { return _packaging.Alias; }
            set
            {
                _packaging.Alias = value;
                RaisePropertyChanged("Alias", false);
            }
        }

        #endregion Properties

        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        public PackagingViewModel()
        {
            // The parameterless form starts from an empty Packaging whose Id keeps its default 0,
            // which the list treats as a row not yet stored.
            _packaging = new Packaging();
        }

        public PackagingViewModel(Packaging packaging)
        {
            _packaging = packaging;
        }
    }
}

/*
 * Acts as the base for editable item view models, holding the New, Save and Remove commands and
 * gating them on a FeatureRight instance. The commands exist only after Initialize runs. Saving is
 * allowed only with edit rights and unsaved changes. Derived classes override the empty DoNew and
 * DoRemove hooks.
 */
namespace MiteNia.WPF.Gestion.ViewModel.Common
{
    using MiteNia.Gestion.Service.Data;
    using MiteNia.Common.WPF;
    using System.Collections.Generic;

    public abstract class ItemViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Starts as a default FeatureRight; derived classes can replace it to grant rights, since
        /// every Can method reads its Delete or Edit flags.
        /// </summary>
        protected FeatureRight featureRight = new FeatureRight();
        private bool _isSelected;

        public RelayCommand NewCommand { get; set; }

        public RelayCommand SaveCommand { get; set; }

        public RelayCommand RemoveCommand { get; set; }

        public bool IsSelected
        {
            get => _isSelected;

            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected), !HasChanged);
            }
        }

        public override object Initialize(Dictionary<string, object> items = null)
        {
            // The commands are built here rather than in a constructor, so they stay null until
            // Initialize has been called.
            NewCommand = new RelayCommand(DoNew, CanNew);
            SaveCommand = new RelayCommand(Save, CanSave);
            RemoveCommand = new RelayCommand(DoRemove, CanRemove);
            return base.Initialize(items);
        }

        internal virtual void DoRemove(object obj)
        {
        }

        internal virtual bool CanRemove(object obj)
            => featureRight.Delete;

        internal virtual bool CanNew(object obj)
            => featureRight.Edit;

        internal virtual void DoNew(object obj)
        {
        }

        /// <summary>
        /// Both conditions are required: a user with edit rights still cannot save until HasChanged
        /// is set, for instance by removing an attachment.
        /// </summary>
        internal virtual bool CanSave(object obj)
            => featureRight.Edit && HasChanged;
    }
}

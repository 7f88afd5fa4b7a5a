using MiteNia.Common.WPF;
using System.Collections.ObjectModel;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Node of the product family tree; the node last selected is kept in the static SelectedItem
    /// that the lists read when a node raises IsSelected.
    /// </summary>
    public class FamilyTreeViewModel : ViewModelBase
    {
        private bool _isSelected;

        public static object SelectedItem { get; private set; }

        public int Id { get; set; }
        public string Name { get; set; }
        public int? ParentId { get; set; }
        public string Path { get; set; }
        public ObservableCollection<FamilyTreeViewModel> Childrens { get; } = new ObservableCollection<FamilyTreeViewModel>();

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                // Set before raising, so the handlers read this node.
                if (value) SelectedItem = this;
                RaisePropertyChanged();
            }
        }
    }
}

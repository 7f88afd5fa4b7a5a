/*
 * Code-behind for a product grid. When editing starts in the column whose SortMemberPath is
 * SearchProduct, it anchors PorductPopup to the cell being edited and opens it.
 */
using MiteNia.WPF.Gestion.Helper;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views.Common
{
    /// <summary>
    /// Logique d'interaction pour ItemProductsGridControl.xaml
    /// </summary>
    public partial class ItemProductsGridControl : UserControl
    {
        public ItemProductsGridControl()
        {
            InitializeComponent();
        }

        private void DataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            var db = ((DataGrid)sender);
            if (e.Column.SortMemberPath == "SearchProduct")
            {
                // DisplayIndex is the column's on-screen position, not its declaration order.
                PorductPopup.PlacementTarget = db.GetCell(e.Row.GetIndex(), e.Column.DisplayIndex);
                PorductPopup.IsOpen = true;
            }
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
        }
    }
}

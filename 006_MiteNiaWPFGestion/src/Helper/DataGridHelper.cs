using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace MiteNia.WPF.Gestion.Helper
{
    /// <summary>
    /// Finds a cell of a DataGrid by row index and column display index.
    /// </summary>
    public static class DataGridHelper
    {
        public static DataGridCell GetCell(this DataGrid grid, int row, int column)
        {
            var gridRow = grid.ItemContainerGenerator.ContainerFromIndex(row) as DataGridRow;
            if (gridRow == null)
            {
                // The row is not realized while scrolled out of view: bring it in first.
                grid.ScrollIntoView(grid.Items[row]);
                grid.UpdateLayout();
                gridRow = grid.ItemContainerGenerator.ContainerFromIndex(row) as DataGridRow;
            }
            var presenter = gridRow != null ? GetVisualChild<DataGridCellsPresenter>(gridRow) : null;
            return presenter?.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
        }

        private static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i) as Visual;
                var found = child as T ?? (child != null ? GetVisualChild<T>(child) : null);
                if (found != null) return found;
            }
            return null;
        }
    }
}

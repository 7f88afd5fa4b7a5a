using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MiteNia.Common.WPF;
using Image = System.Windows.Controls.Image;

namespace MiteNia.Common.WPF.Helper
{
    public static class DTabHelper
    {

        /// <summary>
        /// Add TabItem
        /// </summary>
        /// <param name="Tabs"></param>
        /// <param name="page"></param>
        /// <param name="title"></param>
        /// <param name="type_id"></param>
        /// <param name="canClose"></param>
        /// <param name="iconPath"></param>
        public static DTabItem AddItem(this ObservableCollection<DTabItem> Tabs, UserControl page, string title,
                                       int type_id, bool canClose = true, string iconPath = null)
        {
            // Adds nothing and returns null when the collection is null.
            if (Tabs == null)
                return null;

            // check hars tab already has that page
            var exist = Tabs.Where(a => a.Content.GetType() == page.GetType() && type_id == a.TabTypeId);

            // check page has already opened
            if (exist.Any())
            {
                // A tab with the same content type and type id is reused instead of opening a
                // duplicate. Every existing tab must have Content set.
                return exist.FirstOrDefault();
            }

            // new DTabItem obj
            DTabItem newTab = (DTabItem) new DTabItem
                                  {
                                      // ViewModel comes from the page's DataContext, so that must
                                      // be set before this call for the change mark and save
                                      // prompt to work. Initialize runs after these properties are
                                      // set, since it reads Content and ViewModel.
                                      TabTitle = title,
                                      Content = page,
                                      TabTypeId = type_id,
                                      ViewModel = page.DataContext,
                                      BtnCloseVisibility = canClose? Visibility.Visible :Visibility.Collapsed,
                                      TabIcon =  iconPath
                                  }.Initialize(null);

            

            // add new tab and select 
            Tabs.Add(newTab);
            
            return newTab;
        }

        /// <summary>
        /// Add TabItem whose id is a Guid (the payroll program's pages and records); the tab keeps
        /// the Guid's hash code as its type id.
        /// </summary>
        public static DTabItem AddItem(this ObservableCollection<DTabItem> Tabs, UserControl page, string title,
                                       System.Guid type_id, bool canClose = true, string iconPath = null)
        {
            return AddItem(Tabs, page, title, type_id.GetHashCode(), canClose, iconPath);
        }

    }
}

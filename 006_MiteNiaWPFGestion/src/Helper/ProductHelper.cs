/*
 * Builds a tree of family view models from a flat list of product families linked by ParentId, and
 * looks up products by bar code. Families with no ParentId become roots. Each node then
 * recursively collects the families whose ParentId equals its Id. Every created node is subscribed
 * to the caller's PropertyChanged handler.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.ViewModel;

namespace MiteNia.WPF.Gestion.Helper
{
    public static class ProductHelper
    {
        /// <summary>
        /// A family whose ParentId points to an Id absent from the list is never reached and does
        /// not appear in the tree.
        /// </summary>
        public static ObservableCollection<FamilyTreeViewModel> ToTreeView(this List<ProductFamily> families, PropertyChangedEventHandler OnAPropertyChanged)
        {
            var root = new ObservableCollection<FamilyTreeViewModel>();
            var roots = families.Where(f => !f.ParentId.HasValue).ToList();
            foreach (var item in roots)
            {
                root.Add(InitFamilyTree(item, families, OnAPropertyChanged));
            }
            return root;
        }

        public static FamilyTreeViewModel InitFamilyTree(this ProductFamily family, List<ProductFamily> families, PropertyChangedEventHandler OnAPropertyChanged)
        {
            var rootFamily = new FamilyTreeViewModel()
            {
                Id = family.Id,
                Name = family.Name,
                ParentId = family.ParentId,
            };
            rootFamily.PropertyChanged += OnAPropertyChanged;
            // GetChildrens rescans the whole list for every node, so building the tree takes time
            // proportional to the square of the family count.
            foreach (var child in family.GetChildrens(families))
            {
                rootFamily.Childrens.Add(InitFamilyTree(child, families, OnAPropertyChanged));
            }
            return rootFamily;
        }
        public static List<ProductFamily> GetChildrens(this ProductFamily family, List<ProductFamily> families)
        {
            return families.Where(f => f.ParentId == family.Id).ToList();
        }

        public static Product GetProductByBarCode(this IEnumerable<Product> list, string barCode)
        {
            // Returns the first exact, case-sensitive match, skipping products without a bar code.
            // It returns null when nothing matches.
            return list.FirstOrDefault(a => a.BarCode != null && a.BarCode.Equals(barCode));
        }

    }
}

/*
 * Import opens an .xlsx file chosen by the user, reads it through ExcelDataReader into a DataSet
 * and turns that into the Items grid; Save then walks the matched rows and brings each differing
 * one into line. For every product that exists (Exist and Id above zero) and whose counted
 * ReelStock differs from PermanentStock, Save writes one movement, dispatches it as Added so open
 * movement lists reload, and copies ReelStock into PermanentStock, so a second Save finds nothing
 * left to regularize.
 */
using ExcelDataReader;
using Microsoft.Win32;
using MiteNia.Common.Events;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.ViewModel.Import;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Stock count: a counted-stock sheet is read, and each product whose counted stock differs
    /// from the system stock gets an in or out movement of the difference in the default
    /// warehouse, at its weighted cost.
    /// </summary>
    public class StockRegularizationViewModel : ViewModelBase
    {
        private ObservableCollection<ProductStockItem> _items;
        private FeatureRight _right = new FeatureRight();

        public RelayCommand ImportCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }

        public ObservableCollection<ProductStockItem> Items { get => _items; set { _items = value; RaisePropertyChanged(nameof(Items), true); } }

        public override object Initialize(Dictionary<string, object> items = null)
        {
            _right = AppContext.Current.GetFeatureRight("StockMovement");
            ImportCommand = new RelayCommand(Import, op => _right.Edit);
            // Save is only offered when at least one imported row matched a product.
            SaveCommand = new RelayCommand(Save, op => Items != null && Items.Any(a => a.Exist && a.Id > 0) && _right.Edit);
            return this;
        }

        private async void Import(object obj)
        {
            var dialog = new OpenFileDialog { Filter = "Fichiers Excel (*.xlsx)|*.xlsx" };
            dialog.ShowDialog();
            // A cancelled dialog leaves FileName empty, so nothing is read.
            if (string.IsNullOrEmpty(dialog.FileName)) return;
            StartLoading();
            try
            {
                using (var stream = File.Open(dialog.FileName, FileMode.Open, FileAccess.Read))
                using (var reader = ExcelReaderFactory.CreateReader(stream))
                {
                    // A null result becomes an empty list, so after a successful read Items is
                    // never null.
                    Items = new ObservableCollection<ProductStockItem>(await reader.AsDataSet().GetPorductStockItems() ?? new List<ProductStockItem>());
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
            EndLoading();
        }

        public override async void Save(object obj = null)
        {
            if (!Utility.AlerteQuestion("Voulez-vous régulariser le stock des produits importés ?")) return;
            StartLoading();
            try
            {
                // This is the first warehouse flagged IsDefault; when there is none, both TargetId
                // and SourceId stay null.
                var warehouse = (await AppContext.Current.GetWarehousesAsync())?.FirstOrDefault(a => a.IsDefault);
                foreach (var item in Items.Where(a => a.Exist && a.Id > 0 && a.ReelStock != a.PermanentStock).ToList())
                {
                    // E.g. ReelStock 12 against PermanentStock 9 gives an In movement of 3 into
                    // the warehouse; 5 against 8 gives an Out of 3 from it.
                    var input = item.ReelStock > item.PermanentStock;
                    var movement = new StockMovement
                    {
                        Date = DateTime.Now,
                        TypeId = input ? MovementTypeEnum.In : MovementTypeEnum.Out,
                        ProductId = item.Id,
                        Quantity = Math.Abs(item.ReelStock - item.PermanentStock),
                        Cmup = item.Cmup,
                        WithoutTaxUnitPrice = item.Cmup,
                        Reference = "Régularisation",
                        ExerciceId = AppContext.Current.Exercice.Id,
                        TargetId = input ? warehouse?.Id : null,
                        SourceId = input ? null : warehouse?.Id
                    };
                    await AppContext.Current.SaveStockMovementAsync(movement);
                    SPropertyInstanceManager<EventDispatcher<StockMovement>>.Instance.Dispatch(movement, EventAction.Added);
                    // Movements are saved one by one. If one fails, the earlier ones stay saved
                    // with their PermanentStock updated, and the rest keep their difference.
                    item.PermanentStock = item.ReelStock;
                }
                // Rebuilding the collection raises Items, so the grid rereads the new
                // PermanentStock values.
                Items = new ObservableCollection<ProductStockItem>(Items);
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
            EndLoading();
        }
    }
}

/*
 * Holds a list of audit entries and the entry the user selects. Selecting an entry starts a
 * one-time asynchronous enrichment of its items through AuditEnricherHelper, and a loading
 * indicator shows while it runs. The Enriched flag on each AuditViewModel stops later selections
 * of the same entry from enriching it again.
 */
using MiteNia.Common.Log;
using MiteNia.Common.WPF;
using MiteNia.WPF.Gestion.Helper;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class AuditControlViewModel : ViewModelBase
    {
        #region Properties
        List<AuditViewModel> _list;
        AuditViewModel _selectedItem;

        public List<AuditViewModel> List
        {
            get
            {
                return _list;
            }
            set
            {
                _list = value;
                RaisePropertyChanged(nameof(List),true);
            }
        }
        public AuditViewModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                // Enrich is async void and returns at its first await, so the SelectedItem
                // notification below fires before the enriched items arrive. The entry's Items
                // setter raises the later notification when they do.
                Enrich();
                RaisePropertyChanged(nameof(SelectedItem),true);
            }
        }
        #endregion


        private async void Enrich()
        {
            try
            {
                // There is nothing to do with no selection, no items, or items already enriched.
                // Returning here leaves the method before both StartLoading and EndLoading.
                if (_selectedItem == null || _selectedItem.Items == null || _selectedItem.Enriched)
                    return;

                StartLoading();
                _selectedItem.Items = await AuditEnricherHelper.Enrich(_selectedItem.Items, SelectedItem.Type);
                // This is set only after the enricher succeeds. If it throws, the flag stays false
                // and a later selection tries again.
                _selectedItem.Enriched = true;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            // This sits outside the try, so it ends the loading state after success or after a
            // logged exception alike.
            EndLoading();
        }
    }
}

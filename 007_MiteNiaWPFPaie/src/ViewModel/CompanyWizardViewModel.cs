/*
 * Backs a company creation wizard: Initialize creates a command that opens a file dialog limited
 * to jpg and png images, and loads the legal status choices from AppHelper.
 */
using MiteNia.Common.Log;
using MiteNia.Common.WPF;
using MiteNia.WPF.Paie.Helper;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MiteNia.WPF.Paie.ViewModel
{
    internal class CompanyWizardViewModel : ViewModelBase
    {
        public RelayCommand BrowseCommand { get; set; }
        public List<DSelectItem> LegalStatusList { get; set; }
        public override object Initialize(Dictionary<string, object> items)
        {
            // The command is assigned before base.Initialize runs, so it exists by the time the
            // view binds to it.
            BrowseCommand = new RelayCommand(SelectLogo);
            LoadDataAsync();
            return base.Initialize(items);
        }
        private void SelectLogo(object obj)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog()
                {
                    Filter = "Images|*.jpg;*.jpeg;*.png"
                };
                // The dialog result is not read; a cancelled dialog leaves FileName empty, which
                // the check below relies on.
                dlg.ShowDialog();
                if(!String.IsNullOrEmpty(dlg.FileName))
                {

                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Runs synchronously; if loading fails the error is logged and LegalStatusList keeps its
        /// previous value, null on first use.
        /// </summary>
        private void LoadDataAsync()
        {
            try
            {
                LegalStatusList = AppHelper.GetListStatusJuridique();
            }
            catch (Exception ex)
            { Logger.TraceLog(LProjectEnum.PAIE_WPF, ex); }
        }
    }
}

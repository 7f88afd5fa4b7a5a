/*
 * Lets the user choose a period, a rate and a revenue figure, then either preview pay-deadline
 * data as a report or export it as an XML declaration. Both commands build their data through
 * PayDeadlineEdiGenerator.GenerateAsync with the same three inputs and treat a null result as a
 * failure. Errors are logged and shown to the user as a generic message. The dialog closes only
 * after a successful preview or export.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.WPF.Gestion.EDI;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace MiteNia.WPF.Gestion.ViewModel
{
    internal class PayDeadlineViewModel : ViewModelBase
    {
        #region Fields
        private List<DSelectItem> _periodes;
        #endregion

        #region Properties
        public RelayCommand PrintCommand { get; set; }
        public RelayCommand EdiCommand { get; set; }
        /// <summary>
        /// Rate shown when the dialog opens; both commands stay disabled while the rate is 0 or
        /// below.
        /// </summary>
        private double _rate = 3;
        public double Revenue
        {
            get { return _revenue; }
            set { _revenue = value; RaisePropertyChanged(); }
        }

        public double Rate
        {
            get { return _rate; }
            set { _rate = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Default revenue figure, passed unchanged to the generator.
        /// </summary>
        private double _revenue = 50000000;
        #endregion
        private DSelectItem _selectedPeriod;
        public DSelectItem SelectedPeriod
        {
            get { return _selectedPeriod; }
            set { _selectedPeriod = value; RaisePropertyChanged(); }
        }
        public List<DSelectItem> Periodes
        {
            get { return _periodes; }
            set { _periodes = value; RaisePropertyChanged(); }
        }
        #region Overriden Methods
        public override object Initialize(Dictionary<string, object> items)
        {
            // Both commands are enabled only once a period is selected and the rate is positive.
            PrintCommand = new RelayCommand(DoPrint, _ => SelectedPeriod != null && Rate > 0);
            EdiCommand = new RelayCommand(DoEdi, _ => SelectedPeriod != null && Rate > 0);
            Periodes = AppHelper.GetPayDeadlinePeriodes();
            return base.Initialize(items);
        }
        private async void DoPrint(object obj)
        {
            StartLoading();
            try
            {
                var model = await PayDeadlineEdiGenerator.GenerateAsync(SelectedPeriod.Value, Rate, Revenue);
                if (model == null)
                {
                    // Throwing on a null model sends it through the catch below, so the user sees
                    // the error message and the dialog stays open.
                    throw new OperationCanceledException();
                }
                // The viewer model is stored under this key before the ShowReportViewer command
                // runs.
                Utility.Set(AppContext.Items, "ReportViewerViewModel", new ReportViewerViewModel
                {
                    Title = "Aperçu - délais Paie.",
                    TypeId = -98989898,
                    EmbeddedResourceName = "PayDeadlineState.rdlc",
                    ReportDataTableList = new List<System.Data.DataTable>
                    {
                        PayDeadlineStateGenerator.GetData(model)
                    }
                });
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
                CloseAction?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            EndLoading();
        }

        private async void DoEdi(object obj)
        {
            StartLoading();
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog
                {
                    Filter = "XML files (*.xml)|*.xml",
                    FileName = $"EDI-Delais-Paie-{DateTime.Now:yy_MM_dd_HH_mm}"
                };
                // Cancelling the save dialog ends quietly: no data is generated and no error is
                // shown.
                if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    EndLoading();
                    return;
                }
                // Generation runs only after a target file has been chosen.
                var model = await PayDeadlineEdiGenerator.GenerateAsync(SelectedPeriod.Value, Rate, Revenue);
                if (model == null)
                {
                    throw new OperationCanceledException();
                }

                XmlSerializer xs = new XmlSerializer(typeof(DeclarationDelaiPaiement));
                // A StreamWriter built from just a path replaces any existing file with that name.
                using (var wd = new System.IO.StreamWriter(saveFileDialog.FileName))
                {
                    xs.Serialize(wd, model);
                    wd.Close();
                    Utility.AlerteSuccess("Votre fichiers XML est bien construit");
                    // Opens the written file with the application the system associates with .xml
                    // files.
                    Process.Start(saveFileDialog.FileName);
                }
                CloseAction?.Invoke();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");

            }
            EndLoading();
        }
        #endregion
    }
}

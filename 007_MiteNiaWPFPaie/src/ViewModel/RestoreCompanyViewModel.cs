/*
 * Restores a company from a chosen backup file. Browse picks the path, Restore runs the restore on
 * a thread-pool task, and each progress report updates ProgessText and is passed to the
 * DispatchProgress callback, which the owner must set first. The _started and _finished flags
 * drive the commands: all three are disabled while a restore runs. After a success _started stays
 * set, so they remain disabled unless Path is assigned again.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MiteNia.WPF.Paie.ViewModel
{
    internal class RestoreCompanyViewModel : ViewModelBase
    {
        #region Model

        public RelayCommand BrowseCommand { get; set; }
        public RelayCommand RestoreCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        private string _restoreFilePath = null;
        public string ProgessText { get { return _progessText; } set { _progessText = value; RaisePropertyChanged("ProgessText"); } }
        private string _progessText = null;
        /// <summary>
        /// Assigning a new path resets both flags, which enables Browse, Restore and Cancel again.
        /// </summary>
        public string Path { get => _restoreFilePath; set { _restoreFilePath = value; _finished = _started = false; RaisePropertyChanged("Path"); } }
        #endregion Model

        public Action<double> DispatchProgress;

        bool _started, _finished;

        public override object Initialize(Dictionary<string, object> items = null)
        {
            BrowseCommand = new RelayCommand(Browse , _ => !_started);
            RestoreCommand = new RelayCommand(Restore, _ => !string.IsNullOrEmpty(Path) && !_started);

            CancelCommand = new RelayCommand(op => CloseAction(), _ => !_started && !_finished);

            return base.Initialize(items);
        }

        void Restore(object obj)
        {
            // Task.Run keeps the restore off the calling thread, so the command returns at once.
            Task.Run(async () =>
            {
                try
                {
                    _started = true;
                    RestoreDispatchProgress(5, "Lecture de fichier");
                    await AppContext.Current.RestoreFromBackupAsync(_restoreFilePath,RestoreDispatchProgress);
                    // Set only on success; after an exception _started is reset, so Browse,
                    // Restore and Cancel become available again.
                    _finished = true;
                } 
                catch (Exception em) 
                { 
                    Logger.TraceLog(Constant.Project, em);
                    _started = false;
                    Utility.AlerteError(em.Message); 
                }
            });
           
        }

        public void RestoreDispatchProgress(double progressValue , string progressMessage)
        {
            // For example, the first report of 5 with "Lecture de fichier" shows "5% Lecture de
            // fichier ...".
            ProgessText = $"{progressValue}% {progressMessage} ...";
            DispatchProgress(progressValue);
        }

        private void Browse(object obj)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "Fichiers Sauvegarde mitenia (*.smlb)|*.smlb";
            fileDialog.ShowDialog();
            // FileName stays empty when the dialog is dismissed, so the current path is kept.
            if(!string.IsNullOrEmpty(fileDialog.FileName))
            {
                Path = fileDialog.FileName;
            }
        }
    }
}

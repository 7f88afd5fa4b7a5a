/*
 * Provides a base for view models that keep a list of file attachments: the user picks local
 * files, opens them and removes them, and the changes are saved against an owning item. Files
 * added through the dialog exist only locally until SaveAttachementsAsync runs. That method stores
 * each attachment's record to obtain a server Id, then uploads the file bytes under the name Id
 * plus extension. OpenAttach later downloads files under that same name. Removals of saved
 * attachments are queued in a private list and sent as deletes on the next save.
 */
namespace MiteNia.WPF.Gestion.ViewModel.Common
{
    using MiteNia.Common.Log;
    using MiteNia.Common.Util;
    using MiteNia.Common.WPF;
    using MiteNia.Gestion.Service.Data;
    using MiteNia.Gestion.Service.Data.Enum;
    using Helper;
    using System;
    using AppContext = MiteNia.WPF.Gestion.AppContext;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public abstract class AttachmentsViewModelBase : ItemViewModelBase
    {
        /// <summary>
        /// Saved attachments (non-empty Id) the user removed, waiting to be deleted on the next
        /// save; created lazily on first removal and cleared once all deletes succeed.
        /// </summary>
        private List<ItemAttachViewModel> _removedAttach;
        private ObservableCollection<ItemAttachViewModel> _attachsList;

        public RelayCommand AddAttachCommand { get; }

        public RelayCommand OpenAttachCommand { get; }

        public RelayCommand RemoveAttachCommand { get; }

        public ObservableCollection<ItemAttachViewModel> AttachsList
        {
            get => _attachsList;

            set
            {
                _attachsList = value;
                RaisePropertyChanged(nameof(AttachsList), true);
            }
        }

        protected AttachmentsViewModelBase()
        {
            AddAttachCommand = new RelayCommand(AddAttach, CanAddAttach);
            OpenAttachCommand = new RelayCommand(OpenAttach, CanOpenAttach);
            RemoveAttachCommand = new RelayCommand(RemoveAttach, CanRemoveAttach);
            _attachsList = new ObservableCollection<ItemAttachViewModel>();
        }

        public virtual bool CanAddAttach(object obj)
            => true;

        public virtual bool CanOpenAttach(object obj)
            => true;

        public virtual bool CanRemoveAttach(object obj)
            => true;

        protected virtual void AddAttach(object obj)
        {
            try
            {
                var openFileDialog = new OpenFileDialog
                {
                    Filter = "Fichiers autorisés|*.jpg;*.jpeg;*.png;*.xls;*xlsx;*.xlsm;*.doc;*.docx;*.ppt;*.pptx;*.pdf;*.mp4;*.txt"
                };
                openFileDialog.ShowDialog();
                // A cancelled dialog leaves FileName empty, so nothing is added.
                if (!string.IsNullOrEmpty(openFileDialog.FileName))
                {
                    // The new entry carries only local path data and ItemsEnum.None; its Id,
                    // ItemId and real type are filled in by SaveAttachementsAsync.
                    AttachsList.Add(new ItemAttachViewModel
                    {
                        Name = Path.GetFileName(openFileDialog.FileName),
                        Extension = Path.GetExtension(openFileDialog.FileName),
                        FilePath = openFileDialog.FileName,
                        ItemTypeId = ItemsEnum.None
                    });

                    RaisePropertyChanged(nameof(AttachsList), false);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
        }

        protected virtual async void OpenAttach(object name)
        {
            // The command parameter is the attachment's Name, and the first entry with that name
            // is used.
            var file = AttachsList.FirstOrDefault(a => a.Name.Equals(name));
            // An empty Id means the attachment has not been saved yet, so the local file the user
            // picked is opened directly.
            if (file.Id == Guid.Empty)
                Process.Start(file.FilePath);
            else
            {
                // Saved files are fetched into a local uploads subfolder named after the item type
                // when absent, e.g. type X, Id g and ".pdf" open from UploadsFolder + "X\g.pdf".
                await FileHelper.GetUploadsFileIfNotExist($"{file.Id}{file.Extension}", file.ItemTypeId.ToString());
                Process.Start($@"{Constant.UploadsFolder}{file.ItemTypeId}\{file.Id}{file.Extension}");
            }
        }

        protected virtual void RemoveAttach(object name)
        {
            var attach = AttachsList.FirstOrDefault(a => a.Name.Equals(name));
            if (Utility.AlerteQuestion("êtes-vous sûr de vouloir supprimer ce fichier"))
            {
                _removedAttach = _removedAttach ?? new List<ItemAttachViewModel>();
                // Unsaved attachments are simply dropped from the list, since the server holds
                // nothing to delete for them.
                if (attach.Id != Guid.Empty)
                    _removedAttach.Add(attach);

                AttachsList.Remove(attach);
                // Marking the view model changed lets CanSave in ItemViewModelBase enable saving,
                // so the queued delete can be sent.
                HasChanged = true;
            }
        }

        public async Task LoadAttachementsAsync(int id, ItemsEnum enumType)
        {
            var attachs = await AppContext.Current.GetItemAttachsAsync(id, enumType);
            // The list is replaced through the setter, so bound views are notified of the new
            // collection.
            AttachsList = new ObservableCollection<ItemAttachViewModel>(attachs.ConvertAll(a => new ItemAttachViewModel(a))) ?? new ObservableCollection<ItemAttachViewModel>();
        }

        protected async Task SaveAttachementsAsync(int id, ItemsEnum enumType)
        {
            try
            {
                // Only entries whose HasChanged is set are uploaded; entries loaded from the
                // server are otherwise left alone.
                var addedAttachs = AttachsList.Where(a => a.HasChanged).ToList();
                if (addedAttachs != null || addedAttachs.Any())
                {
                    foreach (var item in addedAttachs)
                    {
                        item.ItemId = id;
                        item.ItemTypeId = enumType;
                        // The record is saved before the upload because the stored file name is
                        // built from the Id it returns.
                        item.Id = (await AppContext.Current.SaveItemAttachAsync(item.ItemAttach)).Id;
                        // The folder is the item type name and the file name is Id plus extension,
                        // matching the path OpenAttach downloads from.
                        await AppContext.Current.SendFile(new FileTransferRequest
                        {
                            Folder = enumType.ToString(),
                            Content = File.ReadAllBytes(item.FilePath),
                            FileName = $"{item.Id}{item.Extension}"
                        });
                    }
                }

                // Deletes run after uploads. If an exception occurs, it is logged, the remaining
                // work stops and the caller is told.
                if (_removedAttach != null && _removedAttach.Any())
                {
                    foreach (var item in _removedAttach)
                        await AppContext.Current.DeleteItemAttachAsync(item.Id);
                    _removedAttach.Clear();
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                throw;
            }
        }
    }
}

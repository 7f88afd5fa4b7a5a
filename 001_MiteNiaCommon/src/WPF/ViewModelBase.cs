using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace MiteNia.Common.WPF
{
    /// <summary>
    /// Base of every view model: change notification, the change flag shown on the tab, the save
    /// and close hooks and the loading and modal state.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set with HasChanged; the tab shows its change mark while it is set.
        /// </summary>
        public bool _saveEnabled;

        protected RelayCommand _closeCommand;

        protected Action<object> callback;

        public RelayCommand CloseCommand
        {
            get { return _closeCommand; }
            set { _closeCommand = value; }
        }

        public Action CloseAction { get; set; }

        public bool HasChanged
        {
            get { return _saveEnabled; }
            set
            {
                _saveEnabled = value;
                RaisePropertyChanged("HasChanged", true);
            }
        }

        private bool _isWaiting;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                _isWaiting = value;
                RaisePropertyChanged("IsWaiting", true);
            }
        }

        private bool _isModal;
        public bool IsModal
        {
            get { return _isModal; }
            set
            {
                _isModal = value;
                RaisePropertyChanged("IsModal", true);
            }
        }

        /// <summary>
        /// A change is an edit and sets HasChanged, unless RefreshAll says it only refreshes what
        /// the view shows (loads, lists, paging); an empty name refreshes every binding.
        /// </summary>
        public void RaisePropertyChanged([CallerMemberName] string propertyName = null, bool RefreshAll = false)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            if (!RefreshAll && !_saveEnabled)
                HasChanged = true;
        }

        public void RaisePropertyChanged<T>(Expression<Func<T>> property, bool RefreshAll = false)
        {
            var member = property.Body as MemberExpression;
            RaisePropertyChanged(member?.Member.Name, RefreshAll);
        }

        public virtual object Initialize(Dictionary<string, object> items = null)
        {
            return this;
        }

        public virtual Task Save()
        {
            return Task.CompletedTask;
        }

        public virtual void Save(object obj = null)
        {
        }

        public void StartLoading()
        {
            IsWaiting = true;
        }

        public void EndLoading()
        {
            IsWaiting = false;
        }

        public void ShowModal()
        {
            IsModal = true;
        }

        public void HideModal()
        {
            IsModal = false;
        }

        public virtual void Dispose()
        {
        }
    }
}

/*
 * Holds one tab of a WPF tab strip: its page control, that page's view model, title, icon and type
 * id, each raising change notifications for bindings. Initialize must run after Content and
 * ViewModel are set, since it wires the page's close command to this tab and listens for
 * HasChanged to refresh the unsaved-changes mark. Closing can ask to save first, then removes the
 * tab from the static Tabs collection shared by every tab.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;

namespace MiteNia.Common.WPF
{
    public class DTabItem : ViewModelBase
    {
        #region Private Vars
        /// <summary>
        /// can close
        /// </summary>
        private bool _canClose = true;

        private string _tabIcon;

        private string _tabTitle;

        private object _viewModel;

        private UserControl _content;

        /// <summary>
        /// is visible
        /// </summary>
        private Visibility _visibility;

        /// <summary>
        /// btn close
        /// </summary>
        private Visibility _btnCloseVisibility;
        #endregion

        #region public Properties

        /// <summary>
        /// tabs
        /// </summary>
        public static ObservableCollection<DTabItem> Tabs { get; set; }
        
        /// <summary>
        /// id of form
        /// </summary>
        public int TabTypeId { get; set; }

        /// <summary>
        /// icon of Tab
        /// </summary>
        public string TabIcon
        {
            get { return _tabIcon; }
            set
            {
                _tabIcon = value;
                RaisePropertyChanged("TabIcon", false);
            }
        }

        /// <summary>
        /// title of Tab
        /// </summary>
        public string TabTitle
        {
            get { return _tabTitle; }
            set
            {
                _tabTitle = value;
                RaisePropertyChanged("TabTitle", false);
            }
        }

        /// <summary>
        /// ViewModel of this tab
        /// </summary>
        public object ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                RaisePropertyChanged("ViewModel", false);
            }
        }

        /// <summary>
        /// UserControl 
        /// </summary>
        public UserControl Content
        {
            get { return _content; }
            set
            {
                _content = value;
                RaisePropertyChanged("Content", false);
            }
        }
        
        /// <summary>
        /// is visible property
        /// </summary>
        public Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                RaisePropertyChanged("Visibility", false);
            }
        }

        /// <summary>
        /// is visible property
        /// </summary>
        public Visibility BtnCloseVisibility
        {
            get { return _btnCloseVisibility; }
            set
            {
                _btnCloseVisibility = value;
                RaisePropertyChanged("Visibility", false);
            }
        }
        /// <summary>
        /// Visible when the view model's _saveEnabled flag is set, Collapsed otherwise or with no
        /// view model; ViewModel must be a ViewModelBase or the cast throws.
        /// </summary>
        public Visibility HasChangedMark 
        {
            get
            {
                if (ViewModel != null && ((ViewModelBase) ViewModel)._saveEnabled)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            // Assigning any value stores nothing; it only raises a change notification so bindings
            // read the getter again.
            set
            {
               RaisePropertyChanged("HasChangedMark", true);
            }
        }

        public bool CanCloseAfterChange
        {
            get
            {
                // True only when the tab was created closable, that is, its close button is shown.
                return BtnCloseVisibility == Visibility.Visible;
            }
        }



        public bool CanCloseBeforeClose
        {
            get
            {
                // True only when a view model exists, reports HasChanged and the close button is
                // visible; && stops before the cast when ViewModel is null.
                return ViewModel != null && ((ViewModelBase) ViewModel).HasChanged && BtnCloseVisibility == Visibility.Visible;
            }
        }
        #endregion

        #region Command
        #endregion

        #region public Methods
        /// <summary>
        /// Call after Content and ViewModel are assigned, because it attaches handlers to them; a
        /// second call subscribes the change handler a second time.
        /// </summary>
        public override object Initialize(System.Collections.Generic.Dictionary<string, object> items)
        {
            // Gives the page's own view model a close command that closes this tab.
            if (Content != null && Content.DataContext != null)
            {
                ((ViewModelBase) Content.DataContext).CloseCommand = new RelayCommand(param => DoCloseTab(param));
            }

            // Listening for the view model's HasChanged notification keeps HasChangedMark current.
            if (ViewModel != null)
                ((ViewModelBase) ViewModel).PropertyChanged += OnAPropertyChanged ;
            
            _closeCommand = new RelayCommand(param => DoCloseTab(param));
            return base.Initialize(items);
        }

        private void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasChanged")
                RaisePropertyChanged("HasChangedMark", true);
        }
        #endregion

        #region Private Methods

        private bool CanClose(object obj)
        {
            return _canClose;
        }

        private async void DoCloseTab(object obj)
        {
            await Close(true);
        }

        /// <summary>
        /// With check true and a view model whose _saveEnabled is set, the user is asked, and Save
        /// is awaited when the question returns true; the tab is then removed from Tabs in every
        /// case, so Tabs must not be null.
        /// </summary>
        public async Task Close(bool check = true)
        {
            if (_viewModel != null & check)
            {
                _canClose = !((ViewModelBase) _viewModel)._saveEnabled;
                // ask if it has changed
                if (!_canClose)
                {
                    if (Utility.AlerteQuestion(Constant.SaveInfosMessage, false))
                       await ((ViewModelBase) _viewModel).Save();
                }

            }

            Tabs.Remove(this);
        }

        /// <summary>
        /// Closes each closable tab, asking about unsaved ones, and does nothing when Tabs is null
        /// or holds zero or one tab.
        /// </summary>
        public static async Task CloseAll()
        {
            if (Tabs != null && Tabs.Count > 1)
            {
                // Iterates over a copy, because each Close removes a tab from Tabs and changing
                // the collection being enumerated would throw.
                foreach (DTabItem tab in Tabs.ToList())
                {
                    if (tab.BtnCloseVisibility == Visibility.Visible)
                        await tab.Close();
                }
            }
        }
        #endregion
    }
}

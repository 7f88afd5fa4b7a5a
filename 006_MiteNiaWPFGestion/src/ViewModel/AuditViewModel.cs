/*
 * Wraps an Audit record for binding. Each editable property reads and writes straight through to
 * the wrapped Audit and raises a change notification, so the object returned by Audit always
 * reflects edits. Icon and ActionMessage are computed from Action through AppHelper on every read.
 * Enriched is an internal flag that AuditControlViewModel uses to enrich an entry's items only
 * once.
 */
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.Helper;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class AuditViewModel : ViewModelBase
    {
        #region Propietes
        #region Objets

        /// <summary>
        /// This is the backing record, held by reference and shared with whoever passed it to the
        /// constructor. Every property below delegates to it.
        /// </summary>
        private Audit _audit;
        public Audit Audit { get => _audit; }

        #endregion


        #region Caracteristiques
        public int Id
        {
            get
            {
                return _audit.Id;
            }
            set
            {
                _audit.Id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }

        public string UserName
        {
            get
            {
                return _audit.UserName;
            }
            set
            {
                _audit.UserName = value;
                RaisePropertyChanged(nameof(UserName));
            }
        }

        public string Action
        {
            get
            {
                return _audit.Action;
            }
            set
            {
                _audit.Action = value;
                RaisePropertyChanged(nameof(Action));
            }
        }

        public string Type
        {
            get
            {
                return _audit.Type;
            }
            set
            {
                _audit.Type = value;
                RaisePropertyChanged(nameof(Type));
            }
        }

        public DateTime Date
        {
            get
            {
                return _audit.Date;
            }
            set
            {
                _audit.Date = value;
                RaisePropertyChanged(nameof(Date));
            }
        }

        public int UserId
        {
            get
            {
                return _audit.UserId;
            }
            set
            {
                _audit.UserId = value;
                RaisePropertyChanged(nameof(UserId));
            }
        }

        /// <summary>
        /// AuditControlViewModel.Enrich replaces this list wholesale. This setter's notification is
        /// what refreshes the view after that async work completes.
        /// </summary>
        public List<AuditItem> Items
        {
            get
            {
                return _audit.Items;
            }
            set
            {
                _audit.Items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// This is computed from Action on each read. No notification is raised for it, so a
        /// binding shows a new Action's icon only when it re-reads.
        /// </summary>
        public string Icon => AppHelper.GetActionIcon(Action);

        public string ActionMessage => AppHelper.GetActionMessage(Action);

        #endregion

        #endregion

        #region Constructeurs
        /// <summary>
        /// Starts from an empty Audit so property access has a backing record.
        /// </summary>
        public AuditViewModel()
        {
            _audit = new Audit();

        }

        /// <summary>
        /// Keeps the given Audit by reference, so edits made through this view model show up in the
        /// caller's object.
        /// </summary>
        public AuditViewModel(Audit audit)
        {
            _audit = audit;

        }
        #endregion

        #region Initalize
        /// <summary>
        /// Returns this instance without reading the dictionary; all state comes from the
        /// constructor.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {

            return this;
        }
        /// <summary>
        /// Stays false until AuditControlViewModel.Enrich has replaced Items successfully. Being
        /// internal, it can be set only from within this assembly.
        /// </summary>
        internal bool Enriched = false;
        #endregion

    }
}

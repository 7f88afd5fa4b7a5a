/*
 * Shows the stock movement list, bound to a StockMovementListViewModel initialized from
 * AppContext.Items. Unlike the dialogs, this view model receives no close delegate.
 */
namespace MiteNia.WPF.Gestion.Views
{
    using System;
    using AppContext = MiteNia.WPF.Gestion.AppContext;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using MiteNia.Common.Util;
    using MiteNia.Common.Log;
    using MiteNia.WPF.Gestion.ViewModel;

    public partial class MovementListView
    {
        public MovementListView()
        {
            InitializeComponent();
            this.DataContext = new StockMovementListViewModel().Initialize(AppContext.Items);
        }
    }
}

/*
 * Supplies a fixed sample of four workflow steps (Devis, Commande, Bon de livr. and Facture) for
 * display. All four are dated today and ordered 1 to 4, the first is marked current, and only the
 * last is not transferred.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
    class TestsViewModel:ViewModelBase
    {
        IList<ItemWorkflow> _list;

        /// <summary>
        /// A plain property with no change notification, so replacing the list after binding does
        /// not update the view.
        /// </summary>
        public IList<ItemWorkflow> List { get => _list; set => _list = value; }

        public TestsViewModel()
        {
            List = new List<ItemWorkflow>()
            {
                new ItemWorkflow(){ Type="Devis" , Date=DateTime.Today , IsTransfered=true, Number="DVC-2003-0017", Current=true,Order=1},
                new ItemWorkflow(){ Type="Commande" , Date=DateTime.Today , IsTransfered=true, Number="COC-2001-0015",Order=2},
                new ItemWorkflow(){ Type="Bon de livr." , Date=DateTime.Today , IsTransfered=true, Number="BNL-2003-0010",Order=3},
                new ItemWorkflow(){ Type="Facture" , Date=DateTime.Today , IsTransfered=false, Number="FAC-1911-0017",Order=4}
            };
        }
    }
}

/*
 * Extension on a customer list that creates a DataTable with an integer ID column, string Name and
 * City columns and an integer OrderAmount column, then returns it.
 */
using MiteNia.Gestion.Service.Data;
using System.Collections.Generic;
using System.Data;

namespace MiteNia.WPF.Gestion.Assembler
{
    public static class Assembler
    {
        internal static DataTable ToDataTable(this List<Customer> cosumersList)
        {
            var dtbl = new DataTable();
            dtbl.Columns.Add(new DataColumn("ID", typeof(int)));
            dtbl.Columns.Add(new DataColumn("Name", typeof(string)));
            dtbl.Columns.Add(new DataColumn("City", typeof(string)));
            dtbl.Columns.Add(new DataColumn("OrderAmount", typeof(int)));
            return dtbl;
        }
    }
}

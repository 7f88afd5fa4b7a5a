// Stand-in for the ExcelDataReader.DataSet package, which no registry here serves: AsDataSet() as
// MiteNia.WPF.Gestion and MiteNia.WPF.Paie call it (no configuration). It does the real work over the
// served ExcelDataReader 3.6.0 reader, as the package does by default: one DataTable per sheet, named as the
// sheet; no header row, so columns Column0, Column1, ... of type object and the first row is data; empty
// rows inside the sheet are kept as empty rows, empty rows at its end are dropped; empty cells are DBNull.
using System.Data;

namespace ExcelDataReader
{
    public static class ExcelDataReaderExtensions
    {
        public static DataSet AsDataSet(this IExcelDataReader self)
        {
            self.Reset();
            var result = new DataSet();
            do
            {
                result.Tables.Add(AsDataTable(self));
            }
            while (self.NextResult());

            result.AcceptChanges();
            self.Reset();
            return result;
        }

        private static DataTable AsDataTable(IExcelDataReader self)
        {
            var result = new DataTable { TableName = self.Name };
            result.ExtendedProperties.Add("visiblestate", self.VisibleState);
            var first = true;
            var emptyRows = 0;
            while (self.Read())
            {
                if (first)
                {
                    for (var i = 0; i < self.FieldCount; i++)
                        result.Columns.Add(new DataColumn("Column" + i, typeof(object)));
                    result.BeginLoadData();
                    first = false;
                }

                if (IsEmptyRow(self))
                {
                    emptyRows++;
                    continue;
                }

                for (var i = 0; i < emptyRows; i++)
                    result.Rows.Add(result.NewRow());
                emptyRows = 0;

                var row = result.NewRow();
                for (var i = 0; i < result.Columns.Count; i++)
                    row[i] = self.GetValue(i) ?? System.DBNull.Value;
                result.Rows.Add(row);
            }

            result.EndLoadData();
            return result;
        }

        private static bool IsEmptyRow(IExcelDataReader reader)
        {
            for (var i = 0; i < reader.FieldCount; i++)
            {
                if (reader.GetValue(i) != null)
                    return false;
            }

            return true;
        }
    }
}

/*
 * Turns a sequence of objects into a DataTable named after T. It keeps one column per public
 * instance property of a value type or string that lacks IgnoreMapping. Nullable columns use the
 * underlying type and enums are stored as int. BulkInsert relies on the column names matching the
 * property names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace MiteNia.Common.Utilities
{
    public static class ObjectToDataTableConverter
    {
        public static DataTable ToDataTable<T>(this IEnumerable<T> list)
        {
            var dataTable = new DataTable(typeof(T).Name);

            // Properties of class types other than string are excluded, so nested objects are
            // never mapped.
            var properties = typeof(T)
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => IsPrimitiveOrStruct(p.PropertyType) && !p.IsDefined(typeof(IgnoreMappingAttribute), false))
                .ToArray();

            foreach (var prop in properties)
            {
                var type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                type = type.IsEnum ? typeof(int) : type;
                dataTable.Columns.Add(prop.Name, type);
            }

            foreach (var item in list)
            {
                var row = dataTable.NewRow();
                foreach (var prop in properties)
                {
                    var value = prop.GetValue(item, null);
                    // Null values are skipped, which leaves the cell at DBNull.
                    if (value != null)
                    {
                        var itemType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                        if (itemType.IsEnum)
                        {
                            row[prop.Name] = Convert.ToInt32(value);
                        }
                        else
                        {
                            row[prop.Name] = value;
                        }
                    }
                }

                dataTable.Rows.Add(row);
            }

            return dataTable;
        }

        /// <summary>
        /// IsValueType already covers primitives and enums, so in practice the test is a value type
        /// or string.
        /// </summary>
        private static bool IsPrimitiveOrStruct(Type type)
        {
            var nonNullableType = Nullable.GetUnderlyingType(type) ?? type;
            return nonNullableType.IsPrimitive ||
                   nonNullableType.IsValueType ||
                   nonNullableType == typeof(string) ||
                   nonNullableType.IsEnum;
        }

    }
}

/*
 * Converts purchases or sales tab members to their integer values, and parses values back into the
 * binding's enum type.
 */
using MiteNia.WPF.Gestion.ViewModel.Enum;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace MiteNia.WPF.Gestion.Converter
{
    internal class TabItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For example SalesTabEnum.INVOICE gives 3 and PurchasesTabEnum.INVOICE gives 2; any
            // other value, including null, gives 0.
            if (value is PurchasesTabEnum)
            {
                return (int)((PurchasesTabEnum)value);
            }
            else if (value is SalesTabEnum)
            {
                return (int)((SalesTabEnum)value);
            }
            else
            {
                return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || targetType == null)
                return null;

            // Enum.Parse also accepts a numeric string, so "3" becomes the target member whose
            // value is 3.
            return Enum.Parse(targetType, value.ToString());
        }
    }
}

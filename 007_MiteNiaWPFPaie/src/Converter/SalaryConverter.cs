/*
 * Reports whether the bound value equals the converter parameter through the value's Equals, so a
 * boxed int 1 and a string "1" compare false; a null value throws.
 */
using System;
using System.Globalization;

using System.Windows.Data;

namespace MiteNia.WPF.Paie.Converter
{
    public class SalaryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return  value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            return null;
        }
    }
}

/*
 * Inverts a boolean in both directions, so a binding can show or set the opposite of a bool
 * property; a null or non-bool value throws on the cast.
 */
using System;
using System.Globalization;

using System.Windows.Data;

namespace MiteNia.WPF.Paie.Converter
{
    class NotConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
                              object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType,
                                  object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}

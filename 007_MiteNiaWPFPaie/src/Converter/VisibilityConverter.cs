/*
 * Maps true to Visible and false to Collapsed, so a hidden element takes no layout space; a null
 * or non-bool value throws on the cast.
 */
using System;
using System.Globalization;

using System.Windows.Data;
using System.Windows;

namespace MiteNia.WPF.Paie.Converter
{
    class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
                              object parameter, CultureInfo culture)
        {
            var x = (bool)value ? Visibility.Visible : Visibility.Collapsed;
            return x;
        }

        public object ConvertBack(object value, Type targetType,
                                  object parameter, CultureInfo culture)
        {
            // Hidden, Collapsed or a non-Visibility value all give false, so this direction never
            // throws.
            return (value is Visibility) && ((Visibility)value) == Visibility.Visible;
        }
    }
}

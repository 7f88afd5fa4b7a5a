using System;
using System.Globalization;

using System.Windows.Data;

namespace MiteNia.WPF.Paie.Converter
{
    public class GenderConverter : IValueConverter
    {
        /// <summary>
        /// True when the value equals the binding parameter as strings.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (((string)parameter) == (string)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            // Checked gives back the parameter; unchecked leaves the source as it is.
            return ((bool)value) ? parameter : Binding.DoNothing;
        }
    }
}

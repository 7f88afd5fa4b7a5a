/*
 * Binds a two-code family string to a pair of toggles, where Convert checks the toggle whose
 * parameter string equals the code.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace MiteNia.WPF.Gestion.Converter
{
    public class FamilyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (value as string) == (parameter as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Checked writes the toggle's own code and unchecked writes the other one; for example
            // parameter "S" with false yields "F".
            if ((parameter as string) == "F")
                return (bool)value ? "F" : "S";
            else
                return (bool)value ? "S" : "F";
        }
    }
}

using System;
using System.Windows.Data;

namespace MiteNia.WPF.Gestion.Converter
{
    public enum StateContentEnum
    {
        Details,
        Balance
    }

    /// <summary>
    /// Checks the bound state against the parameter so a radio button shows as selected.
    /// </summary>
    internal class StateContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An unparsable parameter leaves the default, Details, so such a button matches
            // Details.
            Enum.TryParse(parameter as string, out StateContentEnum enuParam);
            return (StateContentEnum)value == enuParam;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Enum.TryParse(parameter as string, out StateContentEnum enuParam);
            // Unchecking a button leaves the state as it is; checking a button sets the state
            // named by its parameter.
            if (value is bool isChecked && !isChecked)
                return Binding.DoNothing;
            return enuParam;
        }
    }
}

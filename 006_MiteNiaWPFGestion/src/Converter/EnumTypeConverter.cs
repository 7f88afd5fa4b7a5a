/*
 * Generic converter that binds one enum property to several toggles: Convert is true for the
 * toggle whose parameter names the current member, and ConvertBack writes that member back.
 */
using System;
using System.Windows.Data;

namespace MiteNia.WPF.Gestion.Converter
{
    public class EnumTypeConverter<T> : IValueConverter where T : struct, IConvertible
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Enum.TryParse(parameter as string, out T enuParam);
            // A value or parameter that fails to parse becomes default(T), the zero member, so a
            // null value matches the toggle for that member.
            Enum.TryParse(value?.ToString(), out T enuValue);
            return enuValue.Equals(enuParam);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Enum.TryParse(parameter as string, out T enuParam);
            // Returns the parameter's member, leaving the source untouched when the button is unchecked.
            if (value is bool isChecked && !isChecked)
                return Binding.DoNothing;
            return enuParam;
        }
    }
}

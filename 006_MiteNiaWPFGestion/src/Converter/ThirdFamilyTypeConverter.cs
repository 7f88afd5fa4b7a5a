/*
 * Maps a ThirdPartyFamilyTypeEnum property to toggles, where each toggle's parameter names the
 * member it selects.
 */
using MiteNia.Gestion.Service.Data.Enum;
using System;
using System.Windows.Data;

namespace MiteNia.WPF.Gestion.Converter
{
    internal class ThirdFamilyTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An unparseable parameter falls back to the zero member, and value must not be null
            // because the unboxing cast throws on null.
            Enum.TryParse(parameter as string, out ThirdPartyFamilyTypeEnum enuParam);
            return (ThirdPartyFamilyTypeEnum)value == enuParam;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Enum.TryParse(parameter as string, out ThirdPartyFamilyTypeEnum enuParam);
            // Returns the parameter's member, leaving the source untouched when the button is unchecked.
            if (value is bool isChecked && !isChecked)
                return Binding.DoNothing;
            return enuParam;
        }
    }
}

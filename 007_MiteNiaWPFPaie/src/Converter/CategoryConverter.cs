/*
 * One-way WPF value converter that turns an EmployeeContratTypeEnum value into its display label
 * from the Statuts resources, so bindings can show a readable contract type instead of the raw
 * enum name.
 */
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Resources;
using System;

using System.Windows.Data;

namespace MiteNia.WPF.Paie.Converter
{
    public class CategoryConverter : IValueConverter
    {
        /// <summary>
        /// Each listed contract type maps to its own Statuts string; a null value, or an enum value
        /// with no case below, gives an empty string instead of an error.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // A non-null value is unboxed to EmployeeContratTypeEnum here, so a string or another
            // unrelated type throws InvalidCastException.
            EmployeeContratTypeEnum enumValue = (EmployeeContratTypeEnum)value;
            switch (enumValue)
            {
                case EmployeeContratTypeEnum.PERMANENT:
                    return Statuts.PERMANENTLabel;
                    break;

                case EmployeeContratTypeEnum.TRAINEE:
                    return Statuts.STAGIAIRELabel;
                    break;

                case EmployeeContratTypeEnum.OCCASIONAL:
                    return Statuts.OCCASIONNELLabel;
                    break;
                case EmployeeContratTypeEnum.EXEMPT:
                    return Statuts.EXONERELabel;
                    break;
                case EmployeeContratTypeEnum.ANAPEC_I:
                    return Statuts.ANAPEC_I;
                    break;
                case EmployeeContratTypeEnum.ANAPEC_II:
                    return Statuts.ANAPEC_II;
                    break;
                case EmployeeContratTypeEnum.ANAPEC_III:
                    return Statuts.ANAPEC_III;
                    break;
                case EmployeeContratTypeEnum.TAHFIZ:
                    return Statuts.TAHFIZ;
                    break;
                case EmployeeContratTypeEnum.IDMAJ:
                    return Statuts.IDMAJ;
                    break;
                 case EmployeeContratTypeEnum.IncomeTaxeExempt:
                    return Statuts.IncomeTaxeExempt;
                    break;
                case EmployeeContratTypeEnum.TemporaryTeacher:
                    return Statuts.TemporaryTeacher;
                    break;
                case EmployeeContratTypeEnum.PhdStudent:
                    return Statuts.PhdStudent;
                    break;
                // Catches any value with no case above, such as a number cast to the enum that
                // matches no member.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Going back from a label to the enum is not supported: this returns null whatever the
        /// input.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var x = value as string;
            return null;
        }
    }
}

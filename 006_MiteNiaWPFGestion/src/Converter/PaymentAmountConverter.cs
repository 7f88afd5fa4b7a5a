/*
 * Fixes the generic enum toggle converter to PaymentAmountTypeEnum as a non-generic converter
 * type.
 */
using MiteNia.Gestion.Service.Data.Enum;
using System;

namespace MiteNia.WPF.Gestion.Converter
{
    public class PaymentAmountConverter : EnumTypeConverter<PaymentAmountTypeEnum>
    {
    }
}

/*
 * Holds a named row with optional monthly and annual amounts.
 */
using MiteNia.Paie.Service.Data.Enum;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class DetailsItem
    {
        public string Name { get; set; }

        public double? Monthly { get; set; }

        public double? Annual { get; set; }
    }
}

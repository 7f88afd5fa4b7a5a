/*
 * Plain data holder for the record tagged "A00"; the tag is a compile-time constant, not instance
 * data.
 */
namespace MiteNia.WPF.Paie.Teledeclaration.DAMANCOM
{
    class A_Type_1
    {
        public const string L_Type_Enreg = "A00";

        public string N_Identif_Transfert { get; set; }

        public double L_Cat { get; set; }

        public int L_filler { get; set; }
    }
}

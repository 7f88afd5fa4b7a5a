/*
 * Header record tagged "B00"; unlike A_Type_1, L_Cat here is a constant, not settable data.
 */
namespace MiteNia.WPF.Paie.Teledeclaration.DAMANCOM
{
    class B_Type_1
    {
        public const string L_Type_Enreg = "B00";

        public const string L_Cat = "B0";

        public string N_Identif_Transfert { get; set; }

        public int L_filler { get; set; }
    }
}

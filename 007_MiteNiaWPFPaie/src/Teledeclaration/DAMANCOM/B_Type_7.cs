/*
 * Totals record tagged "B06", matching B_Type_6 property for property. The distinct type and the
 * B06 slot in Bds are all that keep it apart from B05.
 */
namespace MiteNia.WPF.Paie.Teledeclaration.DAMANCOM
{
    class B_Type_7
    {
        public const string L_Type_Enreg = "B06";

        public string N_Num_Affilie { get; set; }

        public string L_Periode { get; set; }

        public double N_Nbr_Salaries { get; set; }

        public double N_T_Num_Imma { get; set; }

        public double N_T_Jours_Declares { get; set; }

        public double N_T_Salaire_Reel { get; set; }

        public double N_T_Salaire_Plaf { get; set; }

        public string N_T_Ctr { get; set; }

        public string L_filler { get; set; }
    }

}

/*
 * Totals record tagged "B03", which sits in Bds between the B02 and B04 lists. Every count and sum
 * is a double here, including N_Nbr_Salaries and N_T_Enfants, which are int in the A03 record,
 * while N_T_Ctr is a string. Nothing here derives the totals from the B02 lines.
 */
namespace MiteNia.WPF.Paie.Teledeclaration.DAMANCOM
{
    class B_Type_4
    {
        public const string L_Type_Enreg = "B03";

        public string N_Num_Affilie { get; set; }

        public string L_Periode { get; set; }

        public double N_Nbr_Salaries { get; set; }

        public double N_T_Enfants { get; set; }

        public double N_T_AF_A_Payer { get; set; }

        public double N_T_AF_A_Deduire { get; set; }

        public double N_T_AF_Net_A_Payer { get; set; }

        public double N_T_Num_Imma { get; set; }
        
        public double N_T_AF_A_Reverser { get; set; }

        public double N_T_Jours_Declares { get; set; }

        public double N_T_Salaire_Reel { get; set; }

        public double N_T_Salaire_Plaf { get; set; }

        public string N_T_Ctr { get; set; }

        public string L_filler { get; set; }
    }
}

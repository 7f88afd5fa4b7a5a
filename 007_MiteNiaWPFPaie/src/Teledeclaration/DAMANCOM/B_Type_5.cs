/*
 * Per-person line of the B04 list in Bds. It has L_Num_CIN, an int N_Nbr_Jours, and double
 * N_Sal_Reel and N_Sal_Plaf, with no AF amounts, unlike B02.
 */
namespace MiteNia.WPF.Paie.Teledeclaration.DAMANCOM
{
    class B_Type_5
    {
        public const string L_Type_Enreg = "B04";

        public string N_Num_Affilie { get; set; }

        public string L_Periode { get; set; }

        public string N_Num_Assure { get; set; }

        public string L_Nom_Prenom { get; set; }

        public string L_Num_CIN { get; set; }

        public int N_Nbr_Jours { get; set; }

        public double N_Sal_Reel { get; set; }

        public double N_Sal_Plaf { get; set; }

        public string S_Ctr { get; set; }

        public string L_filler { get; set; }
    }
}

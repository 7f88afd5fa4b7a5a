/*
 * Per-person line of the B02 list in Bds: the A02 fields plus N_AF_A_Reverser, an int
 * N_Jours_Declares, double N_Salaire_Reel and N_Salaire_Plaf, and the strings L_Situation and
 * S_Ctr. Each property is independent storage, and nothing here derives N_Salaire_Plaf from
 * N_Salaire_Reel or checks the day count.
 */
namespace MiteNia.WPF.Paie.Teledeclaration.DAMANCOM
{
    class B_Type_3
    {
        public const string L_Type_Enreg = "B02";

        public string N_Num_Affilie { get; set; }

        public string L_Periode { get; set; }

        public string N_Num_Assure { get; set; }

        public string L_Nom_Prenom { get; set; }

        public int N_Enfants { get; set; }

        public double N_AF_A_Payer { get; set; }

        public double N_AF_A_Deduire { get; set; }

        public double N_AF_Net_A_Payer { get; set; }

        public double N_AF_A_Reverser { get; set; }

        public int N_Jours_Declares { get; set; }

        public double N_Salaire_Reel { get; set; }

        public double N_Salaire_Plaf { get; set; }

        public string L_Situation { get; set; }

        public string S_Ctr { get; set; }

        public string L_filler { get; set; }
    }
}

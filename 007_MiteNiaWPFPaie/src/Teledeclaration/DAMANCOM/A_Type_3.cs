/*
 * One line of the A02 list held by Preestablished. It has string identifiers, an int N_Enfants and
 * three double AF amounts, all stored as given; nothing here computes N_AF_Net_A_Payer from the
 * other two.
 */
namespace MiteNia.WPF.Paie.Teledeclaration.DAMANCOM
{
    class A_Type_3
    {
        public const string L_Type_Enreg = "A02";

        public string N_Num_Affilie { get; set; }
        public string L_Periode { get; set; }

        public string N_Num_Assure { get; set; }

        public string L_Nom_Prenom { get; set; }

        public int N_Enfants { get; set; }

        public double N_AF_A_Payer { get; set; }

        public double N_AF_A_Deduire { get; set; }

        public double N_AF_Net_A_Payer { get; set; }

        public string L_filler { get; set; }
    }
}

/*
 * Data holder for the record tagged "B01". It matches A_Type_2 property for property, with ten
 * string properties including both dates, and only the const tag differs.
 */
namespace MiteNia.WPF.Paie.Teledeclaration.DAMANCOM
{
    class B_Type_2
    {
        public const string L_Type_Enreg = "B01";

        public string N_Num_Affilie { get; set; }

        public string L_Periode { get; set; }

        public string L_Raison_Sociale { get; set; }

        public string L_Activite { get; set; }

        public string L_Adresse { get; set; }

        public string L_Ville { get; set; }

        public string C_Code_Postal { get; set; }

        public string C_Code_Agence { get; set; }

        public string D_Date_Emission { get; set; }

        public string D_Date_Exig { get; set; }
    }
}

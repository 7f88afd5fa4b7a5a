/*
 * Totals record tagged "A03", declared after the A02 list in Preestablished. Counts are int and
 * sums, including N_T_Num_Imma, are double; nothing here adds them up from the A02 lines.
 */
namespace MiteNia.WPF.Paie.Teledeclaration.DAMANCOM
{
    class A_Type_4
    {
        public const string L_Type_Enreg = "A03";

        public string N_Num_Affilie { get; set; }

        public string L_Periode { get; set; }

        public int N_Nbr_Salaries { get; set; }

        public int N_T_Enfants { get; set; }

        public double N_T_AF_A_Payer { get; set; }

        public double N_T_AF_A_Deduire { get; set; }

        public double N_T_AF_Net_A_Payer { get; set; }

        public double N_T_Num_Imma { get; set; }

        public string L_filler { get; set; }
    }
}

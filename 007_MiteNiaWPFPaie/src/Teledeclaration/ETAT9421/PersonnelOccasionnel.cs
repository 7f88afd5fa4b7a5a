/*
 * One entry of listPersonnelOccasionnel in TraitementEtSalaire. Its auto-properties have no
 * checks, so mtBrutSommes and irPreleve stay 0 and the strings stay null until set.
 */
using System.Xml.Serialization;

namespace MiteNia.WPF.Paie.Teledeclaration.ETAT9421
{
    /// <summary>
    /// personnel occasionnel
    /// </summary>
    public class PersonnelOccasionnel : IControlBase
    {
        public string nom { get; set; }
        public string prenom { get; set; }
        public string adressePersonnelle { get; set; }
        public string numCNI { get; set; }
        public string numCE { get; set; }
        public string ifu { get; set; }
        public double mtBrutSommes { get; set; }
        public double irPreleve { get; set; }
        public string profession { get; set; }
    }
}

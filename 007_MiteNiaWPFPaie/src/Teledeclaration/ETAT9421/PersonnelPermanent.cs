/*
 * Describes one permanent-staff entry held in listPersonnelPermanent of TraitementEtSalaire, as
 * plain settable properties that XmlSerializer writes under their own names. The two optional
 * dates are kept as nullable DateTime for editing and reach the XML only through string wrappers
 * that format them. Idemntity stays out of the XML. Amounts such as mtRevenuNetImposable are
 * stored as given, and nothing here computes them from the other amounts.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MiteNia.WPF.Paie.Teledeclaration.ETAT9421
{
    /// <summary>
    /// personnel permanent 
    /// </summary>
    public class PersonnelPermanent : IControlBase
    {
        public string nom { get; set; }
        public string prenom { get; set; }
        public string adressePersonnelle { get; set; }
        public string numCNI { get; set; }
        public string numCE { get; set; }
        public string numPPR { get; set; }
        public string numCNSS { get; set; }
        public string ifu { get; set; }
        public double salaireBaseAnnuel { get; set; }
        public double mtBrutTraitementSalaire { get; set; }
        public int periode { get; set; }
        public double mtExonere { get; set; }
        public double mtEcheances { get; set; }
        public int nbrReductions { get; set; }
        public double mtIndemnite { get; set; }
        public double mtAvantages { get; set; }
        public double mtRevenuBrutImposable { get; set; }
        public double mtFraisProfess { get; set; }
        public double mtCotisationAssur { get; set; }
        public double mtAutresRetenues { get; set; }
        public double mtRevenuNetImposable { get; set; }
        public double mtTotalDeduction { get; set; }
        public double irPreleve { get; set; }
        public bool casSportif { get; set; }
        public string numMatricule { get; set; }

        [XmlIgnore]
        public DateTime? datePermisEdit { get; set; }
        /// <summary>
        /// XmlSerializer writes only public read-write properties, so the empty setter is what lets
        /// this wrapper be written. A null datePermisEdit gives an empty datePermis element, and
        /// any value read back from XML is dropped, leaving datePermisEdit unchanged.
        /// </summary>
        [XmlElement("datePermis")]
        public string datePermis
        {
            get { return datePermisEdit.HasValue ? datePermisEdit.Value.ToString("yyyy-MM-dd") : string.Empty; }
            set { }
        }
        [XmlIgnore]
        public DateTime? dateAutorisationedit { get; set; }
        /// <summary>
        /// Same pattern as datePermis: a set dateAutorisationedit gives a four-digit year, month
        /// and day joined by hyphens.
        /// </summary>
        [XmlElement("dateAutorisation")]
        public string dateAutorisation
        {
            get { return dateAutorisationedit.HasValue ? dateAutorisationedit.Value.ToString("yyyy-MM-dd") : string.Empty; }
            set { }
        }
        public RefSituationFamiliale refSituationFamiliale { get; set; }
        public RefTaux refTaux { get; set; }
        public List<ElementExonerePP> listElementsExonere { get; set; }
        /// <summary>
        /// Excluded from XML, so Idemntity lives only in memory and is lost after a write and read
        /// back.
        /// </summary>
        [XmlIgnore]
        public double Idemntity { get; set; }
    }
}

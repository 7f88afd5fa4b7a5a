/*
 * Top-level record of the declaration. It holds identity and address fields, the fiscal period,
 * counts and totals, then one list per kind of person plus monthly payment entries. The
 * constructor creates every list, so callers can add entries straight away. Counts and totals are
 * stored as given and nothing here derives them from the lists, so whoever fills them must keep
 * them in step. XmlSerializer writes each property as an element named after it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MiteNia.WPF.Paie.Teledeclaration.ETAT9421
{
    /// <summary>
    /// fiche 9421
    /// </summary>
    public class TraitementEtSalaire
    {

        public string identifiantFiscal { get; set; }

        public string nom { get; set; }

        public string prenom { get; set; }

        public string raisonSociale { get; set; }
        
        /// <summary>
        /// DataType date makes XmlSerializer write only the date part, dropping the time of day.
        /// Because the property is a non-nullable DateTime, an unset value is written as the
        /// minimum DateTime date rather than left out; the same holds for exerciceFiscalAu.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime exerciceFiscalDu { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime exerciceFiscalAu { get; set; }
        
        public int annee { get; set; }
        
        public Commune commune { get; set; }
        
        public string adresse { get; set; }
        
        public string numeroCIN { get; set; }
        
        public string numeroCNSS { get; set; }
        
        public string numeroCE { get; set; }
        
        public string numeroRC { get; set; }
        
        public string identifiantTP { get; set; }
        
        public string numeroFax { get; set; }
        
        public string numeroTelephone { get; set; }
        
        public string email { get; set; }
        
        /// <summary>
        /// effectifTotal and the nbr counts are plain ints. Nothing here ties them to the list
        /// sizes or to each other, so they are written exactly as set.
        /// </summary>
        public int effectifTotal { get; set; }
        
        public int nbrPersoPermanent { get; set; }
        
        public int nbrPersoOccasionnel { get; set; }
        
        public int nbrStagiaires { get; set; }
        
        public double totalMtRevenuBrutImposablePP { get; set; }
        
        public double totalMtRevenuNetImposablePP { get; set; }
        
        public double totalMtTotalDeductionPP { get; set; }
        
        public double totalMtIrPrelevePP { get; set; }
        
        public double totalMtBrutSommesPO { get; set; }
        
        public double totalIrPrelevePO { get; set; }
        
        public double totalMtBrutTraitSalaireSTG { get; set; }
        
        public double totalMtBrutIndemnitesSTG { get; set; }
        
        public double totalMtRetenuesSTG { get; set; }
        
        public double totalMtRevenuNetImpSTG { get; set; }
        
        public double totalSommePayeRTS { get; set; }
        
        public double totalmtAnuuelRevenuSalarial { get; set; }
        
        public double totalmtAbondement { get; set; }
        
        public double montantPermanent { get; set; }

        public double montantOccasionnel { get; set; }

        public double montantStagiaire { get; set; }

        public string referenceDeclaration { get; set; }

        public List<PersonnelPermanent> listPersonnelPermanent { get; set; }
        public List<PersonnelOccasionnel> listPersonnelOccasionnel { get; set; }
        public List<Stagiaire> listStagiaires { get; set; }
        public List<Doctorant> listDoctorants { get; set; }
        public List<Beneficiaire> listBeneficiaires { get; set; }
        public List<BeneficiairePlanEpargne> listBeneficiairesPlanEpargne { get; set; }
        public List<PersonnelExonere> listPersonnelExonere { get; set; }
        public List<PersonnelExonere5725> listPersonnelExonere5725 { get; set; }

        /// <summary>
        /// Each entry is written as a VersementTraitementSalaire element inside the listVersements
        /// element. IsNullable false means a null entry is skipped rather than written as a nil
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("VersementTraitementSalaire", IsNullable = false)]
        public List<VersementTraitementSalaire> listVersements { get; set; }


        /// <summary>
        /// All nine lists are created empty here, so Add needs no null check, and an unused list
        /// still gives an empty wrapper element in the XML rather than none.
        /// </summary>
        public TraitementEtSalaire()
        {
            this.listPersonnelPermanent = new List<PersonnelPermanent>();
            this.listStagiaires = new List<Stagiaire>();
            this.listPersonnelOccasionnel = new List<PersonnelOccasionnel>();
            this.listPersonnelExonere = new List<PersonnelExonere>();
            this.listPersonnelExonere5725 = new List<PersonnelExonere5725>();
            this.listDoctorants = new List<Doctorant>();
            this.listBeneficiaires = new List<Beneficiaire>();
            this.listBeneficiairesPlanEpargne = new List<BeneficiairePlanEpargne>();
            this.listVersements = new List<VersementTraitementSalaire>();
        }
    }
}

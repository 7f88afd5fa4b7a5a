/*
 * Plain data holders for XML serialization, with no logic beyond storing values. Each class groups
 * identity strings such as nom, prenom and numCNI with counts, amounts, dates and a few nested
 * reference objects. XmlSerializer writes each public read/write property as an element named
 * exactly after the property, so renaming a property renames its element in the output. Properties
 * marked with DataType "date" are written as date-only values. Value-type members (int, double,
 * DateTime) are always written, at their defaults when unset, while null strings and null nested
 * objects are left out.
 */
using System;
using System.Xml.Serialization;

namespace MiteNia.WPF.Paie.Teledeclaration.ETAT9421
{
    /// <summary>
    /// Holds one person's identity strings, share counts, per-share values, amounts and three
    /// dates. Every property simply reads or writes its private backing field with no validation,
    /// so negative counts, empty strings or unset dates pass through unchanged.
    /// </summary>
    public class Beneficiaire{
        /// <summary>
        /// These private backing fields are not serialized themselves: XmlSerializer only reads
        /// public members, so the output comes from the properties below.
        /// </summary>
        private string nomField;
        private string prenomField;
        private string adressePersonnelleField;
        private string numCNIField;
        private string numCEField;
        private string numCNSSField;
        private string ifuField;
        private string organismeField;
        /// <summary>
        /// Counts are int, so an unset count stays 0 and is still written as 0, which a reader of
        /// the XML cannot tell apart from a real zero.
        /// </summary>
        private int nbrActionsAcquisesField;
        private int nbrActionsDistribueesField;
        /// <summary>
        /// Amounts are double, so a value such as 0.1 is held as a binary approximation; any
        /// rounding to a currency unit has to happen before assignment.
        /// </summary>
        private double prixAcquisitionField;
        private double valeurActionAttributionField;
        private double valeurActionLeveeOptionField;
        private double mtAbondementField;
        private int nbrActionsCedeesField;
        private double complementSalaireField;
        /// <summary>
        /// DateTime fields default to DateTime.MinValue, so with the date-only serialization below
        /// an unset date is written as 0001-01-01.
        /// </summary>
        private System.DateTime dateAttributionField;
        private System.DateTime dateLeveOptionField;
        private System.DateTime dateCessionField;
        
        public string nom {
            get {
                return this.nomField;
            }
            set {
                this.nomField = value;
            }
        }
        
        public string prenom {
            get {
                return this.prenomField;
            }
            set {
                this.prenomField = value;
            }
        }
        
        public string adressePersonnelle {
            get {
                return this.adressePersonnelleField;
            }
            set {
                this.adressePersonnelleField = value;
            }
        }
        
        public string numCNI {
            get {
                return this.numCNIField;
            }
            set {
                this.numCNIField = value;
            }
        }
        
        public string numCE {
            get {
                return this.numCEField;
            }
            set {
                this.numCEField = value;
            }
        }
        
        public string numCNSS {
            get {
                return this.numCNSSField;
            }
            set {
                this.numCNSSField = value;
            }
        }
        
        public string ifu {
            get {
                return this.ifuField;
            }
            set {
                this.ifuField = value;
            }
        }
        
        public string organisme {
            get {
                return this.organismeField;
            }
            set {
                this.organismeField = value;
            }
        }
        
        public int nbrActionsAcquises {
            get {
                return this.nbrActionsAcquisesField;
            }
            set {
                this.nbrActionsAcquisesField = value;
            }
        }
        
        public int nbrActionsDistribuees {
            get {
                return this.nbrActionsDistribueesField;
            }
            set {
                this.nbrActionsDistribueesField = value;
            }
        }
        
        public double prixAcquisition {
            get {
                return this.prixAcquisitionField;
            }
            set {
                this.prixAcquisitionField = value;
            }
        }
        
        public double valeurActionAttribution {
            get {
                return this.valeurActionAttributionField;
            }
            set {
                this.valeurActionAttributionField = value;
            }
        }
        
        public double valeurActionLeveeOption {
            get {
                return this.valeurActionLeveeOptionField;
            }
            set {
                this.valeurActionLeveeOptionField = value;
            }
        }
        
        public double mtAbondement {
            get {
                return this.mtAbondementField;
            }
            set {
                this.mtAbondementField = value;
            }
        }
        
        public int nbrActionsCedees {
            get {
                return this.nbrActionsCedeesField;
            }
            set {
                this.nbrActionsCedeesField = value;
            }
        }
        
        public double complementSalaire {
            get {
                return this.complementSalaireField;
            }
            set {
                this.complementSalaireField = value;
            }
        }
        
        /// <summary>
        /// DataType "date" makes XmlSerializer write only the yyyy-MM-dd part, so any time of day
        /// held in the value is dropped on output and reads back as midnight.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType="date")]
        public System.DateTime dateAttribution {
            get {
                return this.dateAttributionField;
            }
            set {
                this.dateAttributionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(DataType="date")]
        public System.DateTime dateLeveOption {
            get {
                return this.dateLeveOptionField;
            }
            set {
                this.dateLeveOptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement(DataType="date")]
        public System.DateTime dateCession {
            get {
                return this.dateCessionField;
            }
            set {
                this.dateCessionField = value;
            }
        }
    }
    
    /// <summary>
    /// Shares its first five identity properties with Beneficiaire, then adds a nested Commune,
    /// numPlan, an int duree, an opening date and two amounts. The two classes have no common base
    /// type, so a change to the shared fields has to be made in both.
    /// </summary>
    public class BeneficiairePlanEpargne {
        private string nomField;
        private string prenomField;
        private string adressePersonnelleField;
        private string numCNIField;
        private string numCEField;
        /// <summary>
        /// Serialized as a nested element that contains Commune's own code element; when this is
        /// null, no element is written at all.
        /// </summary>
        private Commune communeField;
        private string numPlanField;
        /// <summary>
        /// duree is a plain int; no unit or range is enforced here.
        /// </summary>
        private int dureeField;
        private System.DateTime dateOuvertureField;
        private double mtAbondementField;
        /// <summary>
        /// Renaming this property, even to change its spelling, renames the emitted element.
        /// </summary>
        private double mtAnuuelRevenuSalarialField;
        
        public string nom {
            get {
                return this.nomField;
            }
            set {
                this.nomField = value;
            }
        }
        
        public string prenom {
            get {
                return this.prenomField;
            }
            set {
                this.prenomField = value;
            }
        }
        
        public string adressePersonnelle {
            get {
                return this.adressePersonnelleField;
            }
            set {
                this.adressePersonnelleField = value;
            }
        }
        
        public string numCNI {
            get {
                return this.numCNIField;
            }
            set {
                this.numCNIField = value;
            }
        }
        
        public string numCE {
            get {
                return this.numCEField;
            }
            set {
                this.numCEField = value;
            }
        }
        
        public Commune commune {
            get {
                return this.communeField;
            }
            set {
                this.communeField = value;
            }
        }
        
        public string numPlan {
            get {
                return this.numPlanField;
            }
            set {
                this.numPlanField = value;
            }
        }
        
        public int duree {
            get {
                return this.dureeField;
            }
            set {
                this.dureeField = value;
            }
        }
        
        /// <summary>
        /// dateOuverture is the only date in this class and, like the other dates, is written
        /// without its time part.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType="date")]
        public System.DateTime dateOuverture {
            get {
                return this.dateOuvertureField;
            }
            set {
                this.dateOuvertureField = value;
            }
        }
        
        public double mtAbondement {
            get {
                return this.mtAbondementField;
            }
            set {
                this.mtAbondementField = value;
            }
        }
        
        public double mtAnuuelRevenuSalarial {
            get {
                return this.mtAnuuelRevenuSalarialField;
            }
            set {
                this.mtAnuuelRevenuSalarialField = value;
            }
        }
    }
    
    /// <summary>
    /// Wraps a single code string so that it is written as a child element of the commune element
    /// rather than as that element's text.
    /// </summary>
    public class Commune {
        
        /// <summary>
        /// ElementName repeats the property name, so the output matches the default; it only keeps
        /// the element name fixed if the property is ever renamed.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName="code")]
        public string code { get; set; }
    }
    
    /// <summary>
    /// One payment record with a reference, four amounts, a payment date, a RefMoyenPaiement object
    /// and numQuittance. Nothing here ties totalVerse to principal, penalite and majorations; each
    /// value is stored exactly as given.
    /// </summary>
    public class DetailPaiementTraitementSalaire {
        private string referenceField;
        private double totalVerseField;
        private double principalField;
        private double penaliteField;
        private double majorationsField;
        private System.DateTime dateVersementField;
        /// <summary>
        /// RefMoyenPaiement is its own type; a null value omits its element from the output.
        /// </summary>
        private RefMoyenPaiement refMoyenPaiementField;
        private string numQuittanceField;
        
        public string reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
            }
        }
        
        public double totalVerse {
            get {
                return this.totalVerseField;
            }
            set {
                this.totalVerseField = value;
            }
        }
        
        public double principal {
            get {
                return this.principalField;
            }
            set {
                this.principalField = value;
            }
        }
        
        public double penalite {
            get {
                return this.penaliteField;
            }
            set {
                this.penaliteField = value;
            }
        }
        
        public double majorations {
            get {
                return this.majorationsField;
            }
            set {
                this.majorationsField = value;
            }
        }
        
        /// <summary>
        /// dateVersement is written as a date only, so a payment time held in the value is lost.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType="date")]
        public System.DateTime dateVersement {
            get {
                return this.dateVersementField;
            }
            set {
                this.dateVersementField = value;
            }
        }
        
        public RefMoyenPaiement refMoyenPaiement {
            get {
                return this.refMoyenPaiementField;
            }
            set {
                this.refMoyenPaiementField = value;
            }
        }
        
        public string numQuittance {
            get {
                return this.numQuittanceField;
            }
            set {
                this.numQuittanceField = value;
            }
        }
    }
    
    /// <summary>
    /// Uses auto-implemented properties, which serialize the same way as the explicit backing-field
    /// style above. It also implements IControlBase.
    /// </summary>
    public class Doctorant : IControlBase {
        
        public string nom { get; set; }
        
        public string prenom { get; set; }
        
        public string adressePersonnelle { get; set; }
        
        public string numCNI { get; set; }
        
        public string numCE { get; set; }
        
        /// <summary>
        /// The only amount in this record; as a double it is always emitted, as 0 when unset.
        /// </summary>
        public double mtBrutIndemnites { get; set; }
    }
    
    /// <summary>
    /// Pairs one exempted amount with one RefNatureElementExonere object, so several amounts need
    /// several instances.
    /// </summary>
    public class ElementExonerePP {
        private double montantExonereField;
        private RefNatureElementExonere refNatureElementExonereField;
        
        public double montantExonere {
            get {
                return this.montantExonereField;
            }
            set {
                this.montantExonereField = value;
            }
        }
        
        public RefNatureElementExonere refNatureElementExonere {
            get {
                return this.refNatureElementExonereField;
            }
            set {
                this.refNatureElementExonereField = value;
            }
        }
    }
    
    /// <summary>
    /// A staff record with identity strings, a recruitment date, six amounts and an int periode. No
    /// amount is computed from another here, so mtRevenuBrutImposable and mtRevenuNetImposable must
    /// be filled in by the caller.
    /// </summary>
    public class PersonnelExonere : IControlBase {
        
        public string nom { get; set; }
        
        public string prenom { get; set; }
        
        public string adressePersonnelle { get; set; }
        
        public string numCNI { get; set; }
        
        public string numCE { get; set; }
        
        public string numCNSS { get; set; }
        
        public string ifu { get; set; }
        
        /// <summary>
        /// Date-only on output, like the dates in the other classes.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType="date")]
        public System.DateTime dateRecrutement { get; set; }
        
        public double mtBrutTraitementSalaire { get; set; }
        
        public double mtIndemniteArgentNature { get; set; }
        
        public double mtIndemniteFraisPro { get; set; }
        
        public double mtRevenuBrutImposable { get; set; }
        
        public double mtRetenuesOperees { get; set; }
        
        public double mtRevenuNetImposable { get; set; }
        
        /// <summary>
        /// periode is an int whose range is not checked here.
        /// </summary>
        public int periode { get; set; }
    }
    
    /// <summary>
    /// Has the same members as PersonnelExonere plus dateNaissance and datePerteEmploi. It does not
    /// inherit from that class, so a change to the shared members must be made in both.
    /// </summary>
    public class PersonnelExonere5725 : IControlBase {
        
        public string nom { get; set; }
        
        public string prenom { get; set; }
        
        public string adressePersonnelle { get; set; }
        
        public string numCNI { get; set; }
        
        public string numCE { get; set; }
        
        public string numCNSS { get; set; }
        
        public string ifu { get; set; }
        
        [System.Xml.Serialization.XmlElement(DataType="date")]
        public System.DateTime dateRecrutement { get; set; }
        
        /// <summary>
        /// Both extra dates are written date-only and appear as 0001-01-01 when never set.
        /// </summary>
        [System.Xml.Serialization.XmlElement(DataType="date")]
        public System.DateTime dateNaissance { get; set; }
        
        [System.Xml.Serialization.XmlElement(DataType="date")]
        public System.DateTime datePerteEmploi { get; set; }
        
        public double mtBrutTraitementSalaire { get; set; }
        
        public double mtIndemniteArgentNature { get; set; }
        
        public double mtIndemniteFraisPro { get; set; }
        
        public double mtRevenuBrutImposable { get; set; }
        
        public double mtRetenuesOperees { get; set; }
        
        public double mtRevenuNetImposable { get; set; }
        
        public int periode { get; set; }
    }
}

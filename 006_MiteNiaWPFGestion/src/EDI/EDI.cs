using System.Xml.Serialization;

namespace MiteNia.WPF.Gestion.EDI
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class DeclarationDelaiPaiement
    {
        /// <remarks/>
        public string identifiantFiscal { get; set; }

        /// <remarks/>
        public int annee { get; set; }

        /// <remarks/>
        public DeclarationDelaiPaiementPeriode periode { get; set; }

        /// <remarks/>
        public DeclarationDelaiPaiementActivite activite { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime? dateJugementOuvrProc { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateJugementOuvrProcSpecified => dateJugementOuvrProc.HasValue;

        /// <remarks/>
        public int chiffreAffaire { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("FactureHorsDelai", IsNullable = false)]
        public System.Collections.Generic.List<FactureHorsDelai> listeFacturesHorsDelai { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public enum DeclarationDelaiPaiementPeriode
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("5")]
        Item5,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Item2,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("3")]
        Item3,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("4")]
        Item4,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public enum DeclarationDelaiPaiementActivite
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Item2,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class FactureHorsDelai
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int moisRetard { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string ice { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string name { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public double penalty { get; set; }

        /// <remarks/>
        public string identifiantFiscal { get; set; }

        /// <remarks/>
        public string numRC { get; set; }

        /// <remarks/>
        public string adresseSiegeSocial { get; set; }

        /// <remarks/>
        public string numFacture { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime dateEmission { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateEmissionSpecified => dateEmission != default(System.DateTime);

        /// <remarks/>
        public string natureMarchandise { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime? dateLivraisonMarchandise { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateLivraisonMarchandiseSpecified => dateLivraisonMarchandise.HasValue;

        /// <remarks/>
        public int moisTransaction { get; set; }

        /// <remarks/>
        public int anneeTransaction { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime? dateConstatation { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateConstatationSpecified => dateConstatation.HasValue;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime? datePrevuePaiement { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datePrevuePaiementSpecified => datePrevuePaiement.HasValue;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime? dateConvenuePaiementFacture { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateConvenuePaiementFactureSpecified => dateConvenuePaiementFacture.HasValue;

        /// <remarks/>
        public int delaiPaiementSecteurActivite { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime? datePrevueSelonDelaiFixeSecteur { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datePrevueSelonDelaiFixeSecteurSpecified => datePrevueSelonDelaiFixeSecteur.HasValue;

        /// <remarks/>
        public double montantFactureTtc { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool montantFactureTtcSpecified => montantFactureTtc > 0;

        /// <remarks/>
        public double montantNonEncorePaye { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool montantNonEncorePayeSpecified => montantNonEncorePaye > 0;

        /// <remarks/>
        public double montantPayeHorsDelai { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool montantPayeHorsDelaiSpecified => montantPayeHorsDelai > 0;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime? datePaiementHorsDelai { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool datePaiementHorsDelaiSpecified => datePaiementHorsDelai.HasValue;

        /// <remarks/>
        public double montantObjetDeLitige { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool montantObjetDeLitigeSpecified => montantObjetDeLitige > 0;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime? dateRecoursJudiciaire { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateRecoursJudiciaireSpecified => dateRecoursJudiciaire.HasValue;

        /// <remarks/>
        public double montantApresJugement { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool montantApresJugementSpecified => montantApresJugement > 0;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime? dateJugementDefinitif { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateJugementDefinitifSpecified => dateJugementDefinitif.HasValue;

        /// <remarks/>
        public int modePaiement { get; set; }

        /// <remarks/>
        public string referencePaiement { get; set; }
    }
}

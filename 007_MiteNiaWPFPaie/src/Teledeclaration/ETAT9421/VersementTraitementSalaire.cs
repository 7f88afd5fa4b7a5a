/*
 * One monthly entry in listVersements: mois as an int, totalVersement, a date written as
 * date-only, and a list of detail entries. The properties only store values, so totalVersement is
 * not summed from listDetailPaiement here and mois has no range check.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MiteNia.WPF.Paie.Teledeclaration.ETAT9421
{
    public class VersementTraitementSalaire
    {

        private int moisField;

        private double totalVersementField;

        private System.DateTime dateDerniereVersmentField;

        private System.Collections.Generic.List<DetailPaiementTraitementSalaire> listDetailPaiementField;

        public int mois
        {
            get
            {
                return this.moisField;
            }
            set
            {
                this.moisField = value;
            }
        }

        public double totalVersement
        {
            get
            {
                return this.totalVersementField;
            }
            set
            {
                this.totalVersementField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime dateDerniereVersment
        {
            get
            {
                return this.dateDerniereVersmentField;
            }
            set
            {
                this.dateDerniereVersmentField = value;
            }
        }
        /// <summary>
        /// Unlike the lists in TraitementEtSalaire, this one is not created here, so it stays null
        /// until set and is then left out of the XML.
        /// </summary>
        public List<DetailPaiementTraitementSalaire> listDetailPaiement
        {
            get
            {
                return this.listDetailPaiementField;
            }
            set
            {
                this.listDetailPaiementField = value;
            }
        }
    }


}

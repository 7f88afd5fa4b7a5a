/*
 * Describes one entry of listStagiaires in TraitementEtSalaire, using private backing fields
 * behind public properties that only read and store values. No getter or setter checks, converts
 * or links values, so mtRevenuNetImposable is kept exactly as given and is not worked out from
 * mtBrutTraitementSalaire, mtBrutIndemnites and mtRetenues. When XmlSerializer writes an entry,
 * each public property becomes an element named exactly like it, so renaming a property changes
 * the output.
 */
using System.Xml.Serialization;

namespace MiteNia.WPF.Paie.Teledeclaration.ETAT9421
{
    /// <summary>
    /// stagaire
    /// </summary>
    public class Stagiaire : IControlBase
    {
        /// <summary>
        /// String fields start null, and XmlSerializer leaves out an element whose string is null,
        /// so an entry whose nom was never set has no nom element at all.
        /// </summary>
        private string nomField;

        private string prenomField;

        private string adressePersonnelleField;

        private string numCNIField;

        private string numCEField;

        private string numCNSSField;

        private string ifuField;

        /// <summary>
        /// Double fields start at 0 and are always written. XmlSerializer formats them without
        /// regard to culture, so 1234.5 is written as 1234.5 with a dot, whatever the machine's
        /// decimal separator.
        /// </summary>
        private double mtBrutTraitementSalaireField;

        private double mtBrutIndemnitesField;

        private double mtRetenuesField;

        private double mtRevenuNetImposableField;

        /// <summary>
        /// An int with no range check; an entry that never sets periode writes 0.
        /// </summary>
        private int periodeField;

        public string nom
        {
            get
            {
                return this.nomField;
            }
            set
            {
                this.nomField = value;
            }
        }

        public string prenom
        {
            get
            {
                return this.prenomField;
            }
            set
            {
                this.prenomField = value;
            }
        }

        public string adressePersonnelle
        {
            get
            {
                return this.adressePersonnelleField;
            }
            set
            {
                this.adressePersonnelleField = value;
            }
        }

        public string numCNI
        {
            get
            {
                return this.numCNIField;
            }
            set
            {
                this.numCNIField = value;
            }
        }

        public string numCE
        {
            get
            {
                return this.numCEField;
            }
            set
            {
                this.numCEField = value;
            }
        }

        public string numCNSS
        {
            get
            {
                return this.numCNSSField;
            }
            set
            {
                this.numCNSSField = value;
            }
        }

        public string ifu
        {
            get
            {
                return this.ifuField;
            }
            set
            {
                this.ifuField = value;
            }
        }

        public double mtBrutTraitementSalaire
        {
            get
            {
                return this.mtBrutTraitementSalaireField;
            }
            set
            {
                this.mtBrutTraitementSalaireField = value;
            }
        }

        public double mtBrutIndemnites
        {
            get
            {
                return this.mtBrutIndemnitesField;
            }
            set
            {
                this.mtBrutIndemnitesField = value;
            }
        }

        public double mtRetenues
        {
            get
            {
                return this.mtRetenuesField;
            }
            set
            {
                this.mtRetenuesField = value;
            }
        }

        public double mtRevenuNetImposable
        {
            get
            {
                return this.mtRevenuNetImposableField;
            }
            set
            {
                this.mtRevenuNetImposableField = value;
            }
        }

        public int periode
        {
            get
            {
                return this.periodeField;
            }
            set
            {
                this.periodeField = value;
            }
        }
    }
}

/*
 * Wraps a single code string that XmlSerializer writes as a child code element; a null code leaves
 * that element out.
 */
using System.Xml.Serialization;

namespace MiteNia.WPF.Paie.Teledeclaration.ETAT9421
{
    public class RefMoyenPaiement
    {
        private string codeField;
        public string code
        {
            get
            {
                return this.codeField;
            }
            set
            {
                this.codeField = value;
            }
        }
    }

}

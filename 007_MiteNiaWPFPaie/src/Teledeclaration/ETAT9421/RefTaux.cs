/*
 * Carries a single code string for refTaux, written as a child code element; a null code leaves
 * that element out of the XML.
 */
using System.Xml.Serialization;

namespace MiteNia.WPF.Paie.Teledeclaration.ETAT9421
{
    public class RefTaux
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

/*
 * Holds one code string, written by XmlSerializer as a child code element; when code is null that
 * element is left out.
 */
using System.Xml.Serialization;

namespace MiteNia.WPF.Paie.Teledeclaration.ETAT9421
{
    public class RefNatureElementExonere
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

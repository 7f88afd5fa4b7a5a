/*
 * Holds one error line of an IR teledeclaration: a number, a name and its message.
 */
namespace MiteNia.WPF.Paie.ViewModel
{
    public class IRTeledeclarationError
    {
        public string Number { get; set; }

        public string Name { get; set; }
        public string ErrorMessage { get; set; }
    }
}

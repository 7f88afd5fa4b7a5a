/*
 * A plain data holder with four settable properties describing an update, with no behavior.
 */
namespace MiteNia.WPF.Gestion.ViewModel
{
    public class UpdateInfo
    {
        public string Version { get; set; }
        public string Url { get; set; }
        public string Changelog { get; set; }
        public bool Mandatory { get; set; }
    }
}

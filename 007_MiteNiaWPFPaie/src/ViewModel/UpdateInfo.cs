/*
 * Holds update details as plain properties: version, URL, changelog and a mandatory flag.
 */
namespace MiteNia.WPF.Paie.ViewModel
{
    public class UpdateInfo
    {
        public string Version { get; set; }
        public string Url { get; set; }
        public string Changelog { get; set; }
        public bool Mandatory { get; set; }
    }
}

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Holds no state and exposes no members.
    /// </summary>
    class GlobalSettingViewModel
    {
        public GlobalSettingViewModel()
        {

        }
    }
}

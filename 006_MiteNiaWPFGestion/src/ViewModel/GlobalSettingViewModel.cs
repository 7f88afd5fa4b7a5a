/*
 * An empty view model derived from ViewModelBase, with no properties or commands.
 */
namespace MiteNia.WPF.Gestion.ViewModel
{
    class GlobalSettingViewModel : MiteNia.Common.WPF.ViewModelBase
    {
        public GlobalSettingViewModel()
        {

        }
    }
}

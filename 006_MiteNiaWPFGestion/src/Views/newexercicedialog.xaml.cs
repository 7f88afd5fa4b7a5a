/*
 * Binds the new exercice dialog to a CompanyExerciceViewModel that holds a delegate closing this
 * dialog.
 */
namespace MiteNia.WPF.Gestion.Views
{
    using MiteNia.WPF.Gestion.ViewModel;

	public partial class NewExerciceDialog
	{
		public NewExerciceDialog()
		{
			this.InitializeComponent();
            this.DataContext = new CompanyExerciceViewModel { CloseAction = () => this.Close() }.Initialize(AppContext.Items);
		}

	}
}

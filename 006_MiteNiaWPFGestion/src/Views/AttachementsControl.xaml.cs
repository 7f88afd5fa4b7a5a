using MiteNia.Common.WPF;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Control personnalisé pour la gestion des pièces jointes dans une vue
    /// </summary>
    public partial class AttachementsControl : UserControl
    {
        /// <summary>
        /// Dependency property pour activer/désactiver l'édition
        /// </summary>
        public static readonly DependencyProperty EnableEditProperty =
            DependencyProperty.Register("EnableEdit", typeof(bool), typeof(AttachementsControl),
                new PropertyMetadata(true));

        /// <summary>
        /// Indique si l'édition est activée
        /// </summary>
        public bool EnableEdit
        {
            // Defaults to true, so the control is editable unless a host sets EnableEdit to false.
            // Bindings and styles call SetValue directly, so logic added to this setter would not
            // run for them.
            get { return (bool)GetValue(EnableEditProperty); }
            set { SetValue(EnableEditProperty, value); }
        }

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public AttachementsControl()
        {
            this.InitializeComponent();
        }
    }
}

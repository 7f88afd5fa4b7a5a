/*
 * Exposes dependency properties that a hosting view sets or binds to tailor the order summary
 * panel: two text labels and five Visibility switches. Each property is registered once as a
 * static field and wrapped by a CLR property that only calls GetValue or SetValue, and the
 * constructor just loads the XAML. By default the delivery date and commercial blocks are visible,
 * the validation, payment and retention blocks are collapsed, the reference label is empty and the
 * payment label reads "Reglé".
 */
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.Views
{
    public partial class OrderGeneralInfoControl : UserControl
    {
        /// <summary>
        /// The registered name must match the wrapper property's name; it is a string literal here,
        /// so renaming RefLabel alone would break setting or binding it from XAML.
        /// </summary>
        public static readonly DependencyProperty RefLabelProperty =
            DependencyProperty.Register("RefLabel", typeof(string), typeof(OrderGeneralInfoControl),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// This is only the metadata default, so a local value, style or binding set by a host
        /// overrides it for that instance.
        /// </summary>
        public static readonly DependencyProperty PayStatusLabelProperty =
            DependencyProperty.Register("PayStatusLabel", typeof(string), typeof(OrderGeneralInfoControl),
                new PropertyMetadata("Reglé"));

        /// <summary>
        /// Starts Collapsed; a host must set Visible for the validation status block to show.
        /// </summary>
        public static readonly DependencyProperty ValStatusVisibilityProperty =
            DependencyProperty.Register("ValStatusVisibility", typeof(Visibility), typeof(OrderGeneralInfoControl),
                new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty PayStatusVisibilityProperty =
            DependencyProperty.Register("PayStatusVisibility", typeof(Visibility), typeof(OrderGeneralInfoControl),
                new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty DeliveryDateVisibilityProperty =
            DependencyProperty.Register("DeliveryDateVisibility", typeof(Visibility), typeof(OrderGeneralInfoControl),
                new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty CommercialVisibilityProperty =
            DependencyProperty.Register("CommercialVisibility", typeof(Visibility), typeof(OrderGeneralInfoControl),
                new PropertyMetadata(Visibility.Visible));


        public static readonly DependencyProperty RetentionVisibilityProperty =
            DependencyProperty.Register("RetentionVisibility", typeof(Visibility), typeof(OrderGeneralInfoControl),
                new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// The getter and setter only forward to the dependency property, and WPF bindings and XAML
        /// call SetValue directly, so logic added here would not run for them; a change callback in
        /// the metadata would.
        /// </summary>
        public Visibility RetentionVisibility
        {
            get { return (Visibility)GetValue(RetentionVisibilityProperty); }
            set { SetValue(RetentionVisibilityProperty, value); }
        }

        /// <summary>
        /// Label du champ référence
        /// </summary>
        public string RefLabel
        {
            get { return (string)GetValue(RefLabelProperty); }
            set { SetValue(RefLabelProperty, value); }
        }

        /// <summary>
        /// Visibilité du bloc Statut validation
        /// </summary>
        public Visibility ValStatusVisibility
        {
            get { return (Visibility)GetValue(ValStatusVisibilityProperty); }
            set { SetValue(ValStatusVisibilityProperty, value); }
        }

        /// <summary>
        /// Visibilité du bloc Statut paiement
        /// </summary>
        public Visibility PayStatusVisibility
        {
            get { return (Visibility)GetValue(PayStatusVisibilityProperty); }
            set { SetValue(PayStatusVisibilityProperty, value); }
        }

        /// <summary>
        /// Visibilité de la date livraison
        /// </summary>
        public Visibility DeliveryDateVisibility
        {
            get { return (Visibility)GetValue(DeliveryDateVisibilityProperty); }
            set { SetValue(DeliveryDateVisibilityProperty, value); }
        }

        /// <summary>
        /// Label du statut paiement — "Reglé" par défaut
        /// </summary>
        public string PayStatusLabel
        {
            get { return (string)GetValue(PayStatusLabelProperty); }
            set { SetValue(PayStatusLabelProperty, value); }
        }

        /// <summary>
        /// Visibilité du bloc commercial
        /// </summary>
        public Visibility CommercialVisibility
        {
            get { return (Visibility)GetValue(CommercialVisibilityProperty); }
            set { SetValue(CommercialVisibilityProperty, value); }
        }

        /// <summary>
        /// When the constructor runs, every property above already holds its metadata default.
        /// </summary>
        public OrderGeneralInfoControl()
        {
            this.InitializeComponent();
        }
    }
}

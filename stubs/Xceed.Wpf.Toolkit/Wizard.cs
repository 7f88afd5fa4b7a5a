// Stand-in for Xceed's Extended WPF Toolkit (Xceed.Wpf.Toolkit), which no registry here serves: the
// wizard as the company wizard views use it. Plain WPF controls: the wizard shows its pages one under the
// other (no Back/Next paging) with a Help and a Finish button below them. Help raises Help; Finish raises
// Finish and, unless a handler cancels it, closes the window, as the toolkit's wizard does by default.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Xceed.Wpf.Toolkit.Core;

namespace Xceed.Wpf.Toolkit
{
    public class Wizard : ItemsControl
    {
        public static readonly RoutedEvent HelpEvent = EventManager.RegisterRoutedEvent(
            "Help", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Wizard));

        public static readonly RoutedEvent FinishEvent = EventManager.RegisterRoutedEvent(
            "Finish", RoutingStrategy.Bubble, typeof(CancelRoutedEventHandler), typeof(Wizard));

        private static readonly ControlTemplate PlainTemplate = BuildTemplate();

        public Wizard()
        {
            Template = PlainTemplate;
        }

        public event RoutedEventHandler Help
        {
            add { AddHandler(HelpEvent, value); }
            remove { RemoveHandler(HelpEvent, value); }
        }

        public event CancelRoutedEventHandler Finish
        {
            add { AddHandler(FinishEvent, value); }
            remove { RemoveHandler(FinishEvent, value); }
        }

        private static ControlTemplate BuildTemplate()
        {
            var help = new FrameworkElementFactory(typeof(Button));
            help.SetValue(ContentControl.ContentProperty, "Help");
            help.SetValue(FrameworkElement.MarginProperty, new Thickness(4));
            help.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnHelpClick));

            var finish = new FrameworkElementFactory(typeof(Button));
            finish.SetValue(ContentControl.ContentProperty, "Finish");
            finish.SetValue(FrameworkElement.MarginProperty, new Thickness(4));
            finish.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnFinishClick));

            var buttons = new FrameworkElementFactory(typeof(StackPanel));
            buttons.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            buttons.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            buttons.SetValue(DockPanel.DockProperty, Dock.Bottom);
            buttons.AppendChild(help);
            buttons.AppendChild(finish);

            var pages = new FrameworkElementFactory(typeof(ScrollViewer));
            pages.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));

            var root = new FrameworkElementFactory(typeof(DockPanel));
            root.AppendChild(buttons);
            root.AppendChild(pages);

            var template = new ControlTemplate(typeof(Wizard)) { VisualTree = root };
            template.Seal();
            return template;
        }

        private static void OnHelpClick(object sender, RoutedEventArgs e)
        {
            var wizard = (Wizard)((FrameworkElement)sender).TemplatedParent;
            wizard.RaiseEvent(new RoutedEventArgs(HelpEvent, wizard));
        }

        private static void OnFinishClick(object sender, RoutedEventArgs e)
        {
            var wizard = (Wizard)((FrameworkElement)sender).TemplatedParent;
            var args = new CancelRoutedEventArgs(FinishEvent, wizard);
            wizard.RaiseEvent(args);
            // Unlike the toolkit's wizard, which closes its window on Finish only while
            // FinishButtonClosesWindow is true (its default), this stub has no such property and
            // always tries to close the window when no handler cancels.
            if (!args.Cancel)
                Window.GetWindow(wizard)?.Close();
        }
    }

    /// <summary>
    /// This page adds nothing to ContentControl, unlike the toolkit's WizardPage, which has
    /// properties such as Title, Description and PageType.
    /// </summary>
    public class WizardPage : ContentControl
    {
    }
}

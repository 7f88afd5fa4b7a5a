// Stand-in for Xceed's Extended WPF Toolkit (Xceed.Wpf.Toolkit), which no registry here serves: the
// arguments of the Wizard's Finish event, which its handler may cancel.
using System.Windows;

namespace Xceed.Wpf.Toolkit.Core
{
    public delegate void CancelRoutedEventHandler(object sender, CancelRoutedEventArgs e);

    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        public CancelRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }

        public bool Cancel { get; set; }

        protected override void InvokeEventHandler(System.Delegate genericHandler, object genericTarget)
        {
            ((CancelRoutedEventHandler)genericHandler)(genericTarget, this);
        }
    }
}

// Stand-in for Xceed's Extended WPF Toolkit (Xceed.Wpf.Toolkit), which no registry here serves: the XAML
// namespace the toolkit's controls are written under (xmlns:xctk="http://schemas.xceed.com/wpf/xaml/toolkit").
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.Core")]
[assembly: XmlnsPrefix("http://schemas.xceed.com/wpf/xaml/toolkit", "xctk")]

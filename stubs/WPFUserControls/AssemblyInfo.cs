// Stand-in for the maker's WPF control library WPFUserControls, which is not available: the
// controls' templates are in Themes/Generic.xaml.
using System.Windows;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

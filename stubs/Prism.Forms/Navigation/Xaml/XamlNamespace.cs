// Stands in for Prism (Prism.Forms): the namespace Prism.Navigation.Xaml, which the app only names in
// using directives; no member of it is used.
namespace Prism.Navigation.Xaml
{
    internal static class XamlNamespace { }
}

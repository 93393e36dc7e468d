// Stands in for Prism (Prism.Forms): Prism.Services.Dialogs.Xaml.DialogLayout, the attached layout
// hint of a dialog view (DialogNotification.xaml): its width as a fraction of the page's width.
using Xamarin.Forms;

namespace Prism.Services.Dialogs.Xaml
{
    public static class DialogLayout
    {
        public static readonly BindableProperty RelativeWidthRequestProperty =
            BindableProperty.CreateAttached("RelativeWidthRequest", typeof(double?), typeof(DialogLayout), null);

        public static double? GetRelativeWidthRequest(BindableObject bindable) => (double?)bindable.GetValue(RelativeWidthRequestProperty);

        public static void SetRelativeWidthRequest(BindableObject bindable, double? value) => bindable.SetValue(RelativeWidthRequestProperty, value);
    }
}

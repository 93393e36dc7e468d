/*
 * Restyles native Picker controls once the element is attached, using the edittextFormState
 * drawable as the background along with fixed gravity, text size, hint colour and padding. The
 * null check skips styling when no native control exists.
 */
using Android.Content;
using Android.Views;
using AndroidX.Core.Content;
using Xamarin.Forms.Platform.Android;

namespace PelviRen.Droid.CustomRenderers
{
    public class PickerDroidRenderer : PickerRenderer
    {
        public PickerDroidRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                Control.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.edittextFormState);
                Control.Gravity = GravityFlags.CenterVertical;
                // TextSize set through this property is in scaled pixels, while the padding below
                // is in raw pixels.
                Control.TextSize = 16;
                Control.SetHintTextColor(Android.Graphics.Color.Rgb(95, 95, 100));
                Control.SetPadding(24, 17, 24, 17);
            }
        }
    }
}

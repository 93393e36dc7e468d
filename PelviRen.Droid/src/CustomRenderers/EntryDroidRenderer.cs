/*
 * Restyles each native Entry once its element is attached: a rounded white drawable with a thin
 * light-gray stroke replaces the background, and the text is centred vertically with a fixed hint
 * colour and padding.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Xamarin.Forms.Platform.Android;

namespace PelviRen.Droid.CustomRenderers
{
    public class EntryDroidRenderer : EntryRenderer
    {
        public EntryDroidRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            // The corner radius, the stroke width and the padding below are raw pixel values, so
            // they do not scale with screen density.
            var gd = new GradientDrawable();
            gd.SetColor((int)Color.White);
            gd.SetCornerRadius(10);
            Control.Gravity = GravityFlags.CenterVertical;
            gd.SetStroke(2, Color.LightGray);

            Control.SetHintTextColor(Color.Rgb(160, 165, 175));


            Control.SetBackground(gd);

            Control?.SetPadding(24, 17, 24, 17);
        }

    }
}

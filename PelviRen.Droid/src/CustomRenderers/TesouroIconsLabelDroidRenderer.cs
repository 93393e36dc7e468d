/*
 * Gives every label rendered here the tesouro-icons-47.ttf asset font, whatever its text. If
 * loading or applying the font throws, the exception is discarded and the label keeps its default
 * typeface.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace PelviRen.Droid.CustomRenderers
{
    public class TesouroIconsLabelDroidRenderer : LabelRenderer
    {

        public TesouroIconsLabelDroidRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);

            var label = Control as Android.Widget.TextView;

            try
            {
                // The name is looked up in the app's Android assets, so it must match the bundled
                // file exactly.
                Typeface font = Typeface.CreateFromAsset(Context.Assets, "tesouro-icons-47.ttf");
                label.Typeface = font;
            }
            catch (Exception ex)
            {
            }
        }
    }
}

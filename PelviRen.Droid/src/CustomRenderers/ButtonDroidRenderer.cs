/*
 * Passes the context to the stock Xamarin.Forms button renderer and adds no behaviour.
 */
using Android.Content;

namespace PelviRen.Droid.CustomRenderers
{
    public class ButtonDroidRenderer : Xamarin.Forms.Platform.Android.ButtonRenderer
    {
        public ButtonDroidRenderer(Context context) : base(context)
        {
        }
    }
}

/*
 * Tints the native radio button with the fixed colour RGB 7,179,50. ColorStateList.ValueOf applies
 * that one colour to every state, so checked and unchecked look the same.
 */
using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace PelviRen.Droid.CustomRenderers
{
    public class TesouroRadioButtonDroidRenderer : RadioButtonRenderer
    {
        public TesouroRadioButtonDroidRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.RadioButton> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                Control.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Rgb(7,179,50));
            }
        }
    }
}

/*
 * Switches a button to the bundled tesouro-icons-47.ttf font only when its text is exactly one
 * character. Empty or longer texts keep the default typeface. Any exception during attach,
 * including one from the base call, is caught, and the button keeps whatever styling was reached.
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
    public class TesouroIconsButtonDroidRenderer : ButtonRenderer
    {

        public TesouroIconsButtonDroidRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            try
            {
                base.OnElementChanged(e);

                var botao = Control as Android.Widget.Button;

                // A null NewElement or a null Text throws here and lands in the catch below,
                // leaving the default typeface.
                if (e.NewElement.Text.Length <= 0)
                {
                    return;
                }

                string textoBotao = e.NewElement.Text;

                if (textoBotao.Length > 1) //Protenção para não apagar icone da lateral esquerda para os botões que tiverem texto e icones
                {
                    return;
                }

                Typeface font = Typeface.CreateFromAsset(Context.Assets, "tesouro-icons-47.ttf");
                botao.Typeface = font;
            }
            catch (Exception ex)
            {
            }
        }
    }
}

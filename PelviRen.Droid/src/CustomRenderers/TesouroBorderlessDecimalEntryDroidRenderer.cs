/*
 * Keeps a borderless, centred amount Entry in sync in both directions. Typed text is parsed into
 * the element's Value and rewritten in formatted form, and Value changes from shared code are
 * formatted straight into the native field. A zero amount always shows as an empty field.
 */
using System;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using PelviRen.CustomRenderers;
using Xamarin.Forms.Platform.Android;

namespace PelviRen.Droid.CustomRenderers
{
    internal class TesouroBorderlessDecimalEntryDroidRenderer : EntryRenderer
    {
        public TesouroBorderlessDecimalEntryDroidRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            this.Control.Background = null;

            // The zero margins go on both the renderer and the native control, so neither adds
            // space around the text.
            var marginLayout = new ViewGroup.MarginLayoutParams(Control.LayoutParameters);
            marginLayout.SetMargins(0, 0, 0, 0);

            LayoutParameters = marginLayout;
            Control.LayoutParameters = marginLayout;

            Control.SetPadding(0, 0, 0, 0);
            Control.Gravity = GravityFlags.Center;
            SetPadding(0, 0, 0, 0);


            // When the renderer switches elements, removing the handler before adding it leaves a
            // single subscription on the native control.
            if (e.OldElement != null)
            {
                Control.AfterTextChanged -= Control_AfterTextChanged;
            }

            if (e.NewElement != null)
            {
                Control.AfterTextChanged += Control_AfterTextChanged;
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            // Value changes bypass the base renderer and write the formatted text directly; every
            // other property goes to the base.
            if (e.PropertyName.Equals(TesouroBorderlessDecimalEntry.ValueProperty.PropertyName))
            {
                var nativeEntryCustom = (TesouroBorderlessDecimalEntry)Element;
                var textoFormatado = TesouroBorderlessDecimalEntry.ConvertMoeda(nativeEntryCustom.Value);

                if (nativeEntryCustom.Value == 0)
                {
                    textoFormatado = "";
                }
                Control.Text = textoFormatado;
            }
            else
            {
                base.OnElementPropertyChanged(sender, e);
            }
        }

        void Control_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            var nativeEntryCustom = (TesouroBorderlessDecimalEntry)Element;

            if (!nativeEntryCustom.ShouldReactToTextChanges)
                return;

            // The flag is cleared first because assigning Value re-enters
            // OnElementPropertyChanged, which rewrites Control.Text, and each text write raises
            // this event again. Those nested calls return early until the flag is restored at the
            // end.
            nativeEntryCustom.ShouldReactToTextChanges = false;

            var initialCursorPosition = Control.SelectionStart;

            var initialText = Control.Text;

            var amount = TesouroBorderlessDecimalEntry.DumbParse(initialText);

            nativeEntryCustom.Value = amount;

            var textoFormatado = TesouroBorderlessDecimalEntry.ConvertMoeda(amount);

            if (amount == 0)
            {
                textoFormatado = "";
            }

            Control.Text = textoFormatado;

            // For example, 5 typed characters with the cursor at 5 that format to 7 characters
            // give lengthDiff -2, so the cursor moves to 7. Negative results clamp to 0.
            int lengthDiff = initialText.Length - textoFormatado.Length;
            int newCursorPosition = initialCursorPosition - lengthDiff;
            (Control as EditText).SetSelection(newCursorPosition < 0 ? 0 : newCursorPosition);

            nativeEntryCustom.ShouldReactToTextChanges = true;
        }
    }
}

/*
 * Drives a bordered amount Entry whose native text stays in step with the element's Value. On
 * typing, the text is parsed, stored in Value and replaced with its formatted form. When Value is
 * set from shared code, the formatted text is written directly. Zero is always shown as an empty
 * field.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;
using PelviRen.CustomRenderers;
using Xamarin.Forms.Platform.Android;

namespace PelviRen.Droid.CustomRenderers
{
    public class TesouroDecimalEntryDroidRenderer : EntryRenderer
    {
        public TesouroDecimalEntryDroidRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            var gd = new GradientDrawable();
            // The fill is chosen once, from the control's enabled state at attach time. Later
            // enabled changes go to the base renderer and do not rebuild this drawable.
            if (Control.Enabled)
            {
                gd.SetColor((int)Color.White);
            }
            else
            {
                gd.SetColor((int)Color.Rgb(204, 204, 204));
            }

            gd.SetCornerRadius(10);
            Control.Gravity = GravityFlags.CenterVertical;
            Control.Gravity = GravityFlags.CenterVertical;
            gd.SetStroke(2, Color.LightGray);

            Control.SetHintTextColor(Color.Rgb(160, 165, 175));


            Control.SetBackground(gd);

            // Unsubscribing for the old element before subscribing for the new one keeps exactly
            // one AfterTextChanged handler when the renderer is reused.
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

            // Only Value is intercepted here, and the base renderer never receives it.
            if (e.PropertyName.Equals(TesouroDecimalEntry.ValueProperty.PropertyName))
            {
                var nativeEntryCustom = (TesouroDecimalEntry)Element;
                var textoFormatado = TesouroDecimalEntry.ConvertMoeda(nativeEntryCustom.Value);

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
            var nativeEntryCustom = (TesouroDecimalEntry)Element;

            if (!nativeEntryCustom.ShouldReactToTextChanges)
                return;

            // ShouldReactToTextChanges blocks re-entry. Setting Value triggers
            // OnElementPropertyChanged, which writes Control.Text, and every write fires this
            // handler again, so those nested calls exit at the check above.
            nativeEntryCustom.ShouldReactToTextChanges = false;

            var initialCursorPosition = Control.SelectionStart;

            var initialText = Control.Text;

            var amount = TesouroDecimalEntry.DumbParse(initialText);

            nativeEntryCustom.Value = amount;

            var textoFormatado = TesouroDecimalEntry.ConvertMoeda(amount);

            if (amount == 0)
            {
                textoFormatado = "";
            }

            Control.Text = textoFormatado;

            // The cursor moves by the difference in length. For example, 3 characters with the
            // cursor at 3 that format to 4 characters give lengthDiff -1 and a cursor at 4. A
            // shrink larger than the cursor position clamps to 0.
            int lengthDiff = initialText.Length - textoFormatado.Length;
            int newCursorPosition = initialCursorPosition - lengthDiff;
            (Control as EditText).SetSelection(newCursorPosition < 0 ? 0 : newCursorPosition);

            nativeEntryCustom.ShouldReactToTextChanges = true;
        }
    }
}

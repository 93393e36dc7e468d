/*
 * Rewrites an Entry's text through UtilFormatacao.FormataData on every text change.
 */
using PelviRen.Utils;
using Xamarin.Forms;

namespace PelviRen.Behaviors
{
    public class FormataDataBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += OnTextChanged;
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnTextChanged(object sender, TextChangedEventArgs args)
        {
            var entry = (Entry)sender;
            // If the result differs from the current text, assigning it raises TextChanged again,
            // and this handler then runs on the formatted value.
            entry.Text = UtilFormatacao.FormataData(entry.Text);
        }
    }
}

/*
 * Turns an Entry's text red whenever it does not parse as a double, and back to the default colour
 * when it does.
 */
using Xamarin.Forms;

namespace PelviRen.Behaviors
{
    public class NumericValidationBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            // TryParse follows the current culture's number format, and empty or null text fails,
            // so a cleared entry shows red.
            bool isValid = double.TryParse(args.NewTextValue, out _);
            ((Entry)sender).TextColor = isValid ? Color.Default : Color.Red;
        }
    }
}

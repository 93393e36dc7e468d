/*
 * Stops an Entry from holding more than MaxLength characters by restoring the previous text
 * whenever an edit goes past the limit.
 */
using Xamarin.Forms;

namespace PelviRen.Behaviors
{
    public class MaxLengthValidatorBehavior : Behavior<Entry>
    {
        /// <summary>
        /// The default is 0, so until MaxLength is set, any non-empty text is over the limit and is
        /// reverted.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create("MaxLength", typeof(int), typeof(MaxLengthValidatorBehavior), 0);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            Entry entry = (Entry)sender;
            // Null text has no length to check and is let through.
            if (entry.Text != null)
            {
                if (entry.Text.Length > MaxLength)
                {
                    // Unsubscribes before restoring so that the revert's own TextChanged is not
                    // handled. With MaxLength 3, typing "abcd" over "abc" sets the text back to
                    // "abc".
                    entry.TextChanged -= OnTextChanged;
                    entry.Text = e.OldTextValue;
                    entry.TextChanged += OnTextChanged;
                }
            }
        }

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
    }
}

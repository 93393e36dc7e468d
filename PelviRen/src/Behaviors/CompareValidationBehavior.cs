/*
 * Checks that an Entry's text equals the text of the Entry set as CompareToEntry, and re-checks
 * whenever either entry's text changes. Attaching stores the entry in associatedEntry and
 * subscribes to its TextChanged. Setting CompareToEntry moves a TextChanged subscription from the
 * old compared entry to the new one, so edits there re-validate the attached entry's current text.
 * Each check sets IsValid, sets IsVisible to the opposite, and turns the attached entry's text red
 * on a mismatch.
 */
using System;
using Xamarin.Forms;

namespace PelviRen.Behaviors
{
    public class CompareValidationBehavior : Behavior<Entry>
    {
        /// <summary>
        /// Read-only bindable property: only this key can write the value, so bindings can read
        /// IsValid but cannot set it.
        /// </summary>
        private static readonly BindablePropertyKey IsValidPropertyKey = BindableProperty.CreateReadOnly(nameof(IsValid), typeof(bool), typeof(CompareValidationBehavior), false);
        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

        public static readonly BindableProperty CompareToEntryProperty = BindableProperty.Create(nameof(CompareToEntry), typeof(Entry), typeof(CompareValidationBehavior), propertyChanged: OnCompareToEntryChanged);

        private Entry associatedEntry;

        /// <summary>
        /// Moves the handler from the old compared entry to the new one, so only the current
        /// CompareToEntry triggers re-validation.
        /// </summary>
        private static void OnCompareToEntryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (CompareValidationBehavior)bindable;
            if (oldValue is Entry oldEntry)
                oldEntry.TextChanged -= behavior.HandleCompareTextChanged;
            if (newValue is Entry newEntry)
                newEntry.TextChanged += behavior.HandleCompareTextChanged;
        }

        private void HandleCompareTextChanged(object sender, TextChangedEventArgs e)
        {
            // The compared entry can change while no entry is attached, before attach or after
            // detach, and then there is nothing to validate.
            if (associatedEntry != null)
                Validate(associatedEntry, associatedEntry.Text);
        }

        public Entry CompareToEntry
        {
            get { return (Entry)GetValue(CompareToEntryProperty); }
            set { SetValue(CompareToEntryProperty, value); }
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            private set { SetValue(IsValidPropertyKey, value); }
        }

        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(CompareValidationBehavior), false);

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            private set { SetValue(IsVisibleProperty, value); }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += HandleTextChanged;
            associatedEntry = bindable;
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= HandleTextChanged;
            associatedEntry = null;
            base.OnDetachingFrom(bindable);
        }

        void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            Validate((Entry)sender, e.NewTextValue);
        }

        private void Validate(Entry entry, string texto2)
        {
            string texto1 = CompareToEntry.Text;

            // string.Equals is ordinal and case-sensitive, so "abc" against "ABC" is invalid; null
            // text on the compared entry is always invalid, even when both texts are null.
            IsValid = texto1 != null && texto1.Equals(texto2);

            // IsVisible is always the negation of IsValid, so it is true only on a mismatch.
            IsVisible = !IsValid;

            entry.TextColor = IsValid ? Color.Default : Color.Red;
        }
    }
}

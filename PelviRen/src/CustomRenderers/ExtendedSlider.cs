/*
 * Slider that snaps each drag to the nearest multiple of StepValue; the default step of 1 gives
 * whole numbers.
 */
using System;
using Xamarin.Forms;

namespace PelviRen.CustomRenderers
{
    /// <summary>
    /// Slider whose Value moves in steps of StepValue: with StepValue 1, dragging to 42.6 gives 43.
    /// </summary>
    public class ExtendedSlider : Slider
    {
        public static readonly BindableProperty StepValueProperty = BindableProperty.Create(nameof(StepValue), typeof(double), typeof(ExtendedSlider), 1.0);

        public double StepValue
        {
            get => (double)GetValue(StepValueProperty);
            set => SetValue(StepValueProperty, value);
        }

        public ExtendedSlider()
        {
            ValueChanged += OnValueChanged;
        }

        private void OnValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Writing Value raises ValueChanged again, but a rounded value rounds to itself, so
            // the second pass yields the same number. Math.Round rounds halves to even, so 42.5
            // with step 1 gives 42.
            Value = Math.Round(e.NewValue / StepValue) * StepValue;
        }
    }
}

/*
 * Wraps a Button and an ActivityIndicator that share one Grid cell, and only one of them is
 * visible at a time. Each bindable property of the wrapper passes its new value to the inner
 * button in its propertyChanged callback. This lets XAML style and bind the wrapper as if it were
 * the button. IsBusy swaps the two views. ButtonTrigger replaces the previously set trigger on the
 * inner button.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace PelviRen.CustomRenderers
{
    /// <summary>
    /// Button that gives way to a spinning indicator while IsBusy is true. ButtonStyle and
    /// ButtonTrigger are applied to the inner button.
    /// </summary>
    public class TesouroLoadingButton : ContentView
    {
        /// <summary>
        /// These callbacks use _botao, which already exists because field initialisers run first.
        /// They run only when a value changes, so a property left unset never touches the inner
        /// button.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TesouroLoadingButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((TesouroLoadingButton)bindable)._botao.Text = (string)newValue);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TesouroLoadingButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((TesouroLoadingButton)bindable)._botao.Command = (ICommand)newValue);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TesouroLoadingButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((TesouroLoadingButton)bindable)._botao.CommandParameter = newValue);

        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(TesouroLoadingButton), false,
            propertyChanged: (bindable, oldValue, newValue) => ((TesouroLoadingButton)bindable).MostrarOcupado((bool)newValue));

        public static readonly BindableProperty ButtonStyleProperty = BindableProperty.Create(nameof(ButtonStyle), typeof(Style), typeof(TesouroLoadingButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((TesouroLoadingButton)bindable)._botao.Style = (Style)newValue);

        public static readonly BindableProperty ButtonTriggerProperty = BindableProperty.Create(nameof(ButtonTrigger), typeof(TriggerBase), typeof(TesouroLoadingButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((TesouroLoadingButton)bindable).TrocarTrigger((TriggerBase)oldValue, (TriggerBase)newValue));

        private readonly Button _botao = new Button();
        /// <summary>
        /// Starts hidden and idle to match IsBusy's default of false, for which no callback runs.
        /// </summary>
        private readonly ActivityIndicator _indicador = new ActivityIndicator { IsVisible = false, Color = Color.White };

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        public Style ButtonStyle
        {
            get => (Style)GetValue(ButtonStyleProperty);
            set => SetValue(ButtonStyleProperty, value);
        }

        public TriggerBase ButtonTrigger
        {
            get => (TriggerBase)GetValue(ButtonTriggerProperty);
            set => SetValue(ButtonTriggerProperty, value);
        }

        public TesouroLoadingButton()
        {
            // Both children sit in the same cell, overlapping, and MostrarOcupado keeps one of
            // them visible.
            Content = new Grid { Children = { _botao, _indicador } };
        }

        private void MostrarOcupado(bool ocupado)
        {
            // Hiding the button while busy also stops its command from being tapped again until
            // IsBusy returns to false.
            _botao.IsVisible = !ocupado;
            _indicador.IsVisible = ocupado;
            _indicador.IsRunning = ocupado;
        }

        private void TrocarTrigger(TriggerBase antigo, TriggerBase novo)
        {
            // The old trigger is removed before the new one is added, so swapping ButtonTrigger
            // never leaves both attached. A null on either side skips that step.
            if (antigo != null)
                _botao.Triggers.Remove(antigo);

            if (novo != null)
                _botao.Triggers.Add(novo);
        }
    }
}

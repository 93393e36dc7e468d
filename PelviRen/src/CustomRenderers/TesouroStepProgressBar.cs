/*
 * Draws a horizontal step indicator from five bindable values. A change to any of them runs
 * Desenhar, which discards every child and builds the row again from the current values. Because
 * of this, the properties can be set in any order and the final state reflects all of them. Each
 * step adds a round marker, and every step after the first is preceded by a connector line.
 */
using Xamarin.Forms;

namespace PelviRen.CustomRenderers
{
    /// <summary>
    /// Row of Steps numbered markers joined by lines. Markers up to StepsCompleted are filled with
    /// StepColor and show a check; the marker at StepsCancelado (0 for none) is red with a cross;
    /// the marker at StepSelected is bold. Legends are laid out by the page.
    /// </summary>
    public class TesouroStepProgressBar : StackLayout
    {
        private static readonly Color CorCancelado = Color.FromHex("#CC0000"); // CorVermelhoEscuro

        public static readonly BindableProperty StepColorProperty = BindableProperty.Create(nameof(StepColor), typeof(Color), typeof(TesouroStepProgressBar), Color.Black, propertyChanged: Redesenhar);
        /// <summary>
        /// A Steps value of zero or less draws nothing, since the loop starts at 1.
        /// </summary>
        public static readonly BindableProperty StepsProperty = BindableProperty.Create(nameof(Steps), typeof(int), typeof(TesouroStepProgressBar), 0, propertyChanged: Redesenhar);
        public static readonly BindableProperty StepSelectedProperty = BindableProperty.Create(nameof(StepSelected), typeof(int), typeof(TesouroStepProgressBar), 0, propertyChanged: Redesenhar);
        public static readonly BindableProperty StepsCompletedProperty = BindableProperty.Create(nameof(StepsCompleted), typeof(int), typeof(TesouroStepProgressBar), 0, propertyChanged: Redesenhar);
        /// <summary>
        /// Step numbers start at 1, so the default 0 never matches a marker and no step is
        /// cancelled.
        /// </summary>
        public static readonly BindableProperty StepsCanceladoProperty = BindableProperty.Create(nameof(StepsCancelado), typeof(int), typeof(TesouroStepProgressBar), 0, propertyChanged: Redesenhar);

        public Color StepColor
        {
            get => (Color)GetValue(StepColorProperty);
            set => SetValue(StepColorProperty, value);
        }

        public int Steps
        {
            get => (int)GetValue(StepsProperty);
            set => SetValue(StepsProperty, value);
        }

        public int StepSelected
        {
            get => (int)GetValue(StepSelectedProperty);
            set => SetValue(StepSelectedProperty, value);
        }

        public int StepsCompleted
        {
            get => (int)GetValue(StepsCompletedProperty);
            set => SetValue(StepsCompletedProperty, value);
        }

        public int StepsCancelado
        {
            get => (int)GetValue(StepsCanceladoProperty);
            set => SetValue(StepsCanceladoProperty, value);
        }

        public TesouroStepProgressBar()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 0;
        }

        private static void Redesenhar(BindableObject bindable, object oldValue, object newValue)
        {
            ((TesouroStepProgressBar)bindable).Desenhar();
        }

        private void Desenhar()
        {
            // Clearing first keeps repeated redraws from stacking duplicate markers.
            Children.Clear();

            for (int passo = 1; passo <= Steps; passo++)
            {
                // StepsCompleted counts steps from the left: a value of 2 fills markers 1 and 2.
                bool completo = passo <= StepsCompleted;
                bool cancelado = passo == StepsCancelado;

                if (passo > 1)
                {
                    // The connector sits before marker passo. It takes StepColor when that marker
                    // is complete or cancelled, even though a cancelled marker itself is red.
                    Children.Add(new BoxView
                    {
                        HeightRequest = 2,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Color = completo || cancelado ? StepColor : Color.LightGray
                    });
                }

                // Cancellation wins over completion: a step that is both gets the red fill and the
                // cross.
                var corMarcador = cancelado ? CorCancelado : StepColor;

                // For example, Steps 4, StepsCompleted 2, StepsCancelado 3 and StepSelected 3 give
                // markers ✓, ✓, a bold red ✕ and an outlined 4. The first two lines use StepColor
                // and the last is light grey.
                Children.Add(new Frame
                {
                    WidthRequest = 24,
                    HeightRequest = 24,
                    CornerRadius = 12,
                    Padding = 0,
                    HasShadow = false,
                    BorderColor = corMarcador,
                    BackgroundColor = completo || cancelado ? corMarcador : Color.White,
                    Content = new Label
                    {
                        Text = cancelado ? "✕" : completo ? "✓" : passo.ToString(),
                        TextColor = completo || cancelado ? Color.White : corMarcador,
                        FontAttributes = passo == StepSelected ? FontAttributes.Bold : FontAttributes.None,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center
                    }
                });
            }
        }
    }
}

// Stand-in for CarouselView.FormsPlugin.Abstractions (CarouselViewControl, CarouselViewOrientation,
// IndicatorsShape), written from its use in PorqueInvestirPage.xaml and PorqueInvestirViewModel: the
// items are DataTemplates, each building one slide, in swipe order. With no screen to swipe on, the
// slides are laid one under the other; Position and the indicator settings are kept.
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation
    {
        Horizontal,
        Vertical
    }

    public enum IndicatorsShape
    {
        Circle,
        Square
    }

    /// <summary>
    /// Unlike the plugin, this control does not swipe and draws no page indicators, so Orientation,
    /// AnimateTransition, ShowIndicators, IndicatorsShape and both indicator colours are stored but
    /// change nothing on screen.
    /// </summary>
    public class CarouselViewControl : ContentView
    {
        private readonly StackLayout slides = new StackLayout();

        public CarouselViewControl()
        {
            Content = slides;
        }

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null,
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).ItemsSourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), null,
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).MontaSlides());

        /// <summary>
        /// Position is only stored: setting it does not bring a slide into view as it does in the
        /// plugin, and since nothing swipes, it changes only when the app or a binding sets it.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay);

        /// <summary>
        /// Here the spacing is the vertical gap between stacked slides, where the plugin puts it
        /// between pages laid out in the swipe direction.
        /// </summary>
        public static readonly BindableProperty InterPageSpacingProperty =
            BindableProperty.Create(nameof(InterPageSpacing), typeof(int), typeof(CarouselViewControl), 0,
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).slides.Spacing = (int)n);

        public static readonly BindableProperty AnimateTransitionProperty =
            BindableProperty.Create(nameof(AnimateTransition), typeof(bool), typeof(CarouselViewControl), true);

        public static readonly BindableProperty ShowIndicatorsProperty =
            BindableProperty.Create(nameof(ShowIndicators), typeof(bool), typeof(CarouselViewControl), false);

        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(CarouselViewOrientation), typeof(CarouselViewControl), CarouselViewOrientation.Horizontal);

        public static readonly BindableProperty IndicatorsShapeProperty =
            BindableProperty.Create(nameof(IndicatorsShape), typeof(IndicatorsShape), typeof(CarouselViewControl), IndicatorsShape.Circle);

        public static readonly BindableProperty IndicatorsTintColorProperty =
            BindableProperty.Create(nameof(IndicatorsTintColor), typeof(Color), typeof(CarouselViewControl), Color.Default);

        public static readonly BindableProperty CurrentPageIndicatorTintColorProperty =
            BindableProperty.Create(nameof(CurrentPageIndicatorTintColor), typeof(Color), typeof(CarouselViewControl), Color.Default);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// Index of the slide in view.
        /// </summary>
        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public int InterPageSpacing
        {
            get => (int)GetValue(InterPageSpacingProperty);
            set => SetValue(InterPageSpacingProperty, value);
        }

        public bool AnimateTransition
        {
            get => (bool)GetValue(AnimateTransitionProperty);
            set => SetValue(AnimateTransitionProperty, value);
        }

        public bool ShowIndicators
        {
            get => (bool)GetValue(ShowIndicatorsProperty);
            set => SetValue(ShowIndicatorsProperty, value);
        }

        public CarouselViewOrientation Orientation
        {
            get => (CarouselViewOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public IndicatorsShape IndicatorsShape
        {
            get => (IndicatorsShape)GetValue(IndicatorsShapeProperty);
            set => SetValue(IndicatorsShapeProperty, value);
        }

        public Color IndicatorsTintColor
        {
            get => (Color)GetValue(IndicatorsTintColorProperty);
            set => SetValue(IndicatorsTintColorProperty, value);
        }

        public Color CurrentPageIndicatorTintColor
        {
            get => (Color)GetValue(CurrentPageIndicatorTintColorProperty);
            set => SetValue(CurrentPageIndicatorTintColorProperty, value);
        }

        private void ItemsSourceChanged(INotifyCollectionChanged antiga, INotifyCollectionChanged nova)
        {
            if (antiga != null) antiga.CollectionChanged -= ColecaoAlterada;
            if (nova != null) nova.CollectionChanged += ColecaoAlterada;
            MontaSlides();
        }

        private void ColecaoAlterada(object sender, NotifyCollectionChangedEventArgs e) => MontaSlides();

        /// <summary>
        /// An item that is a DataTemplate builds its own slide; an item that is a View is the slide;
        /// any other item is shown through ItemTemplate with the item as its BindingContext.
        /// </summary>
        private void MontaSlides()
        {
            slides.Children.Clear();
            if (ItemsSource == null) return;

            foreach (var item in ItemsSource)
            {
                View slide;
                if (item is DataTemplate modelo)
                {
                    slide = CriaConteudo(modelo, item);
                }
                else if (item is View view)
                {
                    slide = view;
                }
                else if (ItemTemplate != null)
                {
                    slide = CriaConteudo(ItemTemplate, item);
                    if (slide != null) slide.BindingContext = item;
                }
                else
                {
                    slide = new Label { Text = item?.ToString() };
                }

                if (slide != null) slides.Children.Add(slide);
            }
        }

        private View CriaConteudo(DataTemplate modelo, object item)
        {
            if (modelo is DataTemplateSelector seletor) modelo = seletor.SelectTemplate(item, this);
            var conteudo = modelo.CreateContent();
            return conteudo as View ?? (conteudo as ViewCell)?.View;
        }
    }
}

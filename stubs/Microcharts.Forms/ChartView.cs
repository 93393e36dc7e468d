// Stand-in for Microcharts.Forms (ChartView), written from the app's callers: a SKCanvasView with a
// bindable Chart (XAML binds Chart; SimuladorResultadoViewModel sets it in an initializer and returns
// the view as a View). It keeps the chart and draws nothing.
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Microcharts.Forms
{
    public class ChartView : SKCanvasView
    {
        public static readonly BindableProperty ChartProperty =
            BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView), null);

        public Chart Chart
        {
            get => (Chart)GetValue(ChartProperty);
            set => SetValue(ChartProperty, value);
        }
    }
}

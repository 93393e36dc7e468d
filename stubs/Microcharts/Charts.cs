// Stand-in for Microcharts (Chart, PointChart, LineChart, BarChart, DonutChart, ChartEntry, LineMode,
// Orientation), written from the app's callers (SimuladorResultadoViewModel,
// ExtratoAnaliticoGraficoEvolucaoTituloViewModel, MeuTesouroCarrossel, SonhoListaPage). A chart keeps
// its entries and options; nothing is drawn (see SkiaSharp.Views.Forms.SKCanvasView).
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Microcharts
{
    public enum LineMode
    {
        Straight,
        Spline
    }

    public enum Orientation
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// One value of a chart, with the label under it, the label over it and its colour.
    /// </summary>
    public class ChartEntry
    {
        public ChartEntry(float value)
        {
            Value = value;
        }

        public float Value { get; }

        public string Label { get; set; }

        public string ValueLabel { get; set; }

        public SKColor Color { get; set; } = SKColors.Black;
    }

    public abstract class Chart
    {
        public IEnumerable<ChartEntry> Entries { get; set; } = Enumerable.Empty<ChartEntry>();

        public SKColor BackgroundColor { get; set; } = SKColors.White;

        public float LabelTextSize { get; set; } = 16;

        public bool IsAnimated { get; set; } = true;
    }

    public class PointChart : Chart
    {
        public float PointSize { get; set; } = 14;

        public byte PointAreaAlpha { get; set; } = 100;

        public Orientation LabelOrientation { get; set; } = Orientation.Vertical;
    }

    public class LineChart : PointChart
    {
        public LineMode LineMode { get; set; } = LineMode.Spline;

        public float LineSize { get; set; } = 3;

        public byte LineAreaAlpha { get; set; } = 32;
    }

    public class BarChart : PointChart
    {
    }

    public class DonutChart : Chart
    {
    }
}

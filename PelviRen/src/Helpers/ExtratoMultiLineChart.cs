using System.Collections.Generic;
using System.Linq;
using Microcharts;

namespace PelviRen.Helpers
{
    /// <summary>
    /// Line chart of several series over the same x labels (the statement's theoretical and real
    /// prices; the simulator's products), each series in its entries' colour, named in
    /// LegendNames in the same order.
    /// </summary>
    public class ExtratoMultiLineChart : LineChart
    {
        private List<List<ChartEntry>> _multiLineEntrys = new List<List<ChartEntry>>();

        /// <summary>
        /// One list per line. The base entries hold every point of every series, so the chart's
        /// value range spans all lines.
        /// </summary>
        public List<List<ChartEntry>> MultiLineEntrys
        {
            get => _multiLineEntrys;
            set
            {
                _multiLineEntrys = value ?? new List<List<ChartEntry>>();
                Entries = _multiLineEntrys.SelectMany(serie => serie).ToList();
            }
        }

        public List<string> LegendNames { get; set; } = new List<string>();
    }
}

/*
 * Wraps the report items under "parties"; the initializer keeps the list non-null when that key is
 * absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PelviRen.ValueObjects.Retirement
{
    public class ConsolidatedStatementReport
    {
        [JsonProperty("parties")]
        public List<ConsolidatedStatementReportItem> ConsolidatedStatementReportItems { get; set; } =
            new List<ConsolidatedStatementReportItem>();
    }
}

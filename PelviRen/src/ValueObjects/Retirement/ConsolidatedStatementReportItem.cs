/*
 * One participant's retirement report line: the participant, its bond trading, the statement
 * values and goal figures bound from JSON, plus screen-only state. The formatted strings are
 * computed on each read. Only DesiredIncomeEdit and IsPrimeiroTitulo raise change notification,
 * through Prism's SetProperty.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

using PelviRen.Utils;

namespace PelviRen.ValueObjects.Retirement
{
    public class ConsolidatedStatementReportItem : BindableBase
    {
        private decimal _desiredIncomeEdit;
        private bool _isPrimeiroTitulo;

        [JsonProperty("party")]
        public Participant Participant { get; set; }

        [JsonProperty("treasuryBondTradings")]
        public TreasuryBondTrading TreasuryBondTrading { get; set; }

        [JsonProperty("consolidatedRetirementStatement")]
        public ConsolidatedStatementValuesReportItem Values { get; set; }

        [JsonProperty("totalTreasuryBondQuantityToGoal")]
        public decimal TotalTreasuryBondQuantityToGoal { get; set; }

        [JsonProperty("totalTreasuryBondValueToGoal")]
        public decimal TotalTreasuryBondValueToGoal { get; set; }

        [JsonProperty("treasuryBondQuantityToGoal")]
        public decimal TreasuryBondQuantityToGoal { get; set; }

        [JsonProperty("treasuryBondValueToGoal")]
        public decimal TreasuryBondValueToGoal { get; set; }

        [JsonProperty("desiredIncome")]
        public decimal DesiredIncome { get; set; }

        [JsonProperty("ernedIncome ")]
        public decimal EnerdIncome { get; set; }

        [JsonProperty("montlyEstimatedQuantity")]
        public decimal MontlyEstimatedQuantity { get; set; }

        [JsonProperty("montlyEstimatedValue")]
        public decimal MontlyEstimatedValue { get; set; }

        [JsonProperty("totalMonthsUntilConversionDate")]
        public decimal TotalMonthsUntilConversionDate { get; set; }

        /// <summary>
        /// The JsonIgnore members are never read from or written to JSON. The three strings
        /// recompute from the raw figures, but a bound view is not told when those figures change,
        /// because their setters raise no event.
        /// </summary>
        [JsonIgnore]
        public string MetaTitulos => UtilFormatacao.FormataNumeroSemMoedaDecimal(TotalTreasuryBondQuantityToGoal);

        [JsonIgnore]
        public string RendaEsperada => UtilFormatacao.FormataNumeroComMoedaDecimal(DesiredIncome);

        [JsonIgnore]
        public string RendaAtual => UtilFormatacao.FormataNumeroComMoedaDecimal(EnerdIncome);

        /// <summary>
        /// Kept apart from DesiredIncome, so editing it leaves the server value untouched.
        /// SetProperty skips the notification when the new value equals the old one.
        /// </summary>
        [JsonIgnore]
        public decimal DesiredIncomeEdit
        {
            get => _desiredIncomeEdit;
            set
            {
                SetProperty(ref _desiredIncomeEdit, value);
            }
        }

        [JsonIgnore]
        public bool IsPrimeiroTitulo
        {
            get => _isPrimeiroTitulo;
            set => SetProperty(ref _isPrimeiroTitulo, value);
        }
    }
}

using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    /// <summary>
    /// Operation quantity, value and annual rate as adjusted by the API, with their display
    /// strings.
    /// </summary>
    public class OperacaoInvestidorValorCalculadoAjustado
    {
        /// <summary>
        /// Quantidade da operação ajustada.
        /// </summary>
        [JsonProperty("adjstdOprnQty")]
        public double QuantidadeOperacaoAjustada { get; set; }

        /// <summary>
        /// Valor da operação ajustada.
        /// </summary>
        [JsonProperty("adjstdOprnVal")]
        public double ValorOperacaoAjustado { get; set; }

        /// <summary>
        /// Valor da taxa do título em valor anual.
        /// </summary>
        [JsonProperty("anulOprnRate")]
        public double TaxaOperacaoAnual { get; set; }

        /// <summary>
        /// Retorna Valor da operação ajustada formatado em string.
        /// </summary>
        public string ValorOperacaoAjustadoFormatado => UtilFormatacao.FormataNumeroComMoeda(ValorOperacaoAjustado, 2);

        /// <summary>
        /// Retorna Valor da taxa do título em valor anual formatado com o sinal de percentual no final e com separador de milhar e decimais.
        /// </summary>
        public string TaxaOperacaoAnualFormatado => UtilFormatacao.FormataNumeroComPercentual(TaxaOperacaoAnual);

        /// <summary>
        /// Retorna Quantidade da operação ajustada formatada em string.
        /// </summary>
        public string QuantidadeOperacaoAjustadaFormatada => UtilFormatacao.FormataNumeroSemMoeda(QuantidadeOperacaoAjustada);
    }
}

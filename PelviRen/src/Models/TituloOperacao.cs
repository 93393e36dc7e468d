/*
 * Maps one priced bond operation from JSON: the unit price, the B3 and institution fees, the
 * amount after fees, the available quantity and value, and the adjusted calculated values. The
 * formatted properties only render these doubles as currency and are excluded from serialization.
 */
using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    public class TituloOperacao
    {
        [JsonProperty("TrsrBd")] public Titulo Titulo { get; set; }

        [JsonProperty("bdVal")] public double PrecoUnitario { get; set; }

        /// <summary>
        /// Read from the ctdyFee key for each operation, unlike Titulo.ValorTaxaB3, which is fixed
        /// at 0.25 on the bond.
        /// </summary>
        [JsonProperty("ctdyFee")] public double ValorTaxaB3 { get; set; }

        [JsonProperty("ptyFee")] public double ValorTaxaInstituicaoFinanceira { get; set; }

        [JsonProperty("grssAmt")] public double ValorAposAsTaxas { get; set; }

        [JsonProperty("oprnAvlblQty")] public double QuantidadeDisponivelOperacao { get; set; }

        [JsonProperty("avlblBdsVal")] public double ValorDisponivelOperacao { get; set; }

        [JsonProperty("invstrOprn")] public OperacaoInvestidorValorCalculadoAjustado OperacaoInvestidorValorCalculadoAjustado { get; set; }

        [JsonIgnore] public string ValorTaxaB3Formatada => UtilFormatacao.FormataNumeroComMoeda(ValorTaxaB3);

        [JsonIgnore]
        public string ValorTaxaInstituicaoFinanceiraFormatada =>
            UtilFormatacao.FormataNumeroComMoeda(ValorTaxaInstituicaoFinanceira);

        [JsonIgnore]
        public string ValorAposAsTaxasFormatado => UtilFormatacao.FormataNumeroComMoeda(ValorAposAsTaxas);

        [JsonIgnore]
        public string ValorDisponivelOperacaoFormatado => UtilFormatacao.FormataNumeroComMoeda(ValorDisponivelOperacao);
    }
}

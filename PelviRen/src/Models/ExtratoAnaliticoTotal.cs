/*
 * Holds the totals row of an analytic statement. Total amounts and taxes come from JSON. Title
 * name and code, institution name, position date and maturity date are JsonIgnore properties that
 * the caller fills in, with the dates already as text. Display getters format the numeric totals
 * on each read, and the class raises no change notification.
 */
using Newtonsoft.Json;
using System.Globalization;
using PelviRen.Utils;

namespace PelviRen.Models
{
    public class ExtratoAnaliticoTotal
    {
        private bool _possuiIOF;
        [JsonProperty("invdAmt")]
        public double ValorInvestido { get; set; }
        [JsonProperty("grssAmt")]
        public double ValorBruto { get; set; }
        [JsonProperty("netAmt")]
        public double ValorLiquido { get; set; }
        [JsonProperty("bdQty")]
        public double QuantidadeTotal { get; set; }
        /// <summary>
        /// The custody fee total uses JSON key ctdyFee, as ExtratoAnaliticoData does, and is shown
        /// through ValorTaxaB3Formatado.
        /// </summary>
        [JsonProperty("ctdyFee")]
        public double ValorTaxaB3 { get; set; }
        [JsonProperty("evsFinTxTax")]
        public double ValorIOF { get; set; }
        [JsonProperty("evsIncmTax")]
        public double ValorIR { get; set; }
        [JsonProperty("ptyFee")]
        public double ValorTaxaIF { get; set; }

        #region GetSetTela

        [JsonIgnore]
        public bool PossuiIOF
        {
            get
            {
                // True only when ValorIOF is above zero.
                return ValorIOF > 0;
            }
            set
            {
                _possuiIOF = value;
            }
        }

        /// <summary>
        /// Not read from JSON, so it stays null until the caller assigns it, as do the other
        /// JsonIgnore auto-properties below.
        /// </summary>
        [JsonIgnore]
        public string NomeTitulo { get; set; }

        [JsonIgnore]
        public int CodigoTitulo { get; set; }

        [JsonIgnore]
        public string NomeInstituicaoFinanceira { get; set; }
        /// <summary>
        /// The position date is kept as a preformatted string, so no date formatting is applied to
        /// it here.
        /// </summary>
        [JsonIgnore]
        public string DataPosicao { get; set; }

        [JsonIgnore]
        public string DataVencimentoTitulo { get; set; }

        [JsonIgnore]
        public string ValorLiquidoFormatado
        {
            get
            {
                // Each money getter passes two decimal places to FormataNumeroComMoeda.
                return UtilFormatacao.FormataNumeroComMoeda(ValorLiquido, 2);
            }
        }

        [JsonIgnore]
        public string ValorInvestidoFormatado
        {
            get
            {
                return UtilFormatacao.FormataNumeroComMoeda(ValorInvestido, 2);
            }
        }

        [JsonIgnore]
        public string ValorBrutoFormatado
        {
            get
            {
                return UtilFormatacao.FormataNumeroComMoeda(ValorBruto, 2);
            }
        }

        [JsonIgnore]
        public string ValorTaxaB3Formatado
        {
            get
            {
                return UtilFormatacao.FormataNumeroComMoeda(ValorTaxaB3, 2);
            }
        }

        [JsonIgnore]
        public string ValorIOFFormatado
        {
            get
            {
                return UtilFormatacao.FormataNumeroComMoeda(ValorIOF, 2);
            }
        }

        [JsonIgnore]
        public string ValorIRFormatado
        {
            get
            {
                return UtilFormatacao.FormataNumeroComMoeda(ValorIR, 2);
            }
        }

        [JsonIgnore]
        public string ValorTaxaIFFormatado
        {
            get
            {
                return UtilFormatacao.FormataNumeroComMoeda(ValorTaxaIF, 2);
            }
        }
        [JsonIgnore]
        public string QuantidadeTotalFormatada
        {
            get
            {
                // pt-BR "n" format with two decimals, dot grouping and a comma decimal, so 2.5
                // becomes "2,50".
                return string.Format(new CultureInfo("pt-BR"), "{0:n}", QuantidadeTotal);
            }
        }

        #endregion
    }
}

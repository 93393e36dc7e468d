/*
 * Represents one investment row of an analytic statement. Amounts, dates, rates and taxes come
 * from JSON, and JsonIgnore getters turn them into display strings on every read. It derives from
 * EntidadeExpandirRetrairTela, so only the inherited card text and expanded flag raise change
 * notifications; the properties declared here don't. TipoTituloCodigo is not read from JSON, so
 * the caller must assign it before CorTitulo can pick a title color.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using PelviRen.Utils;

namespace PelviRen.Models
{
    public class ExtratoAnaliticoData : EntidadeExpandirRetrairTela
    {
        private bool _possuiIOF;
        private int _tipoTitulo;

        [JsonProperty("invstmtDt")]
        public DateTime DataAplicacao { get; set; }
        [JsonProperty("bdQty")]
        public double Quantidade { get; set; }
        [JsonProperty("bdVal")]
        public double PrecoInvestido { get; set; }
        [JsonProperty("invdAmt")]
        public double ValorInvestido { get; set; }
        [JsonProperty("netAmt")]
        public double ValorLiquido { get; set; }
        [JsonProperty("grssAmt")]
        public double ValorBruto { get; set; }
        [JsonProperty("agrdPfb")]
        public string Rentabilidade_Contratada { get; set; }
        [JsonProperty("curGrssPrft")]
        public string Rentabilidade_AcumuladaAnualizada { get; set; }
        [JsonProperty("curGrssPrftPctg")]
        public double Rentabilidade_Acumulada { get; set; }
        [JsonProperty("invstmtDrtn")]
        public int TempoAplicacao_DiasCorridos { get; set; }
        [JsonProperty("incmTaxAlqt")]
        public double AliquotaIR { get; set; }
        [JsonProperty("evsIncmTax")]
        public double ValorIR { get; set; }
        [JsonProperty("evsFinTxTax")]
        public double ValorIOF { get; set; }
        [JsonProperty("ctdyFee")]
        public double ValorTaxaB3 { get; set; }
        [JsonProperty("ptyFee")]
        public double ValorTaxaIF { get; set; }
        [JsonProperty("dispGraphInd")]
        public bool ExibeGrafico { get; set; }

        /// <summary>
        /// True only when ValorIOF is strictly positive; zero or a negative value gives false.
        /// </summary>
        [JsonIgnore]
        public bool PossuiIOF
        {
            get
            {
                return ValorIOF > 0;
            }
            set
            {
                _possuiIOF = value;
            }
        }

        /// <summary>
        /// Not mapped from JSON and defaults to 0. That value matches no indexer constant, so
        /// CorTitulo falls back to the default color.
        /// </summary>
        [JsonIgnore]
        public int TipoTituloCodigo
        {
            get { return _tipoTitulo; }
            set { _tipoTitulo = value; }
        }

        #region GetSetTela
        /// <summary>
        /// Chooses a color name with ObterCorTipoTitulo and converts it through
        /// UtilFormatacao.GetColorHexString, recomputed on each read.
        /// </summary>
        [JsonIgnore]
        public string CorTitulo
        {
            get
            {
                return UtilFormatacao.GetColorHexString(ObterCorTipoTitulo(TipoTituloCodigo));
            }
        }

        [JsonIgnore]
        public string PrecoInvestidoFormatado
        {
            get
            {
                // Each money getter passes two decimal places to FormataNumeroComMoeda.
                return UtilFormatacao.FormataNumeroComMoeda(PrecoInvestido, 2);
            }
        }

        [JsonIgnore]
        public string ValorLiquidoFormatado
        {
            get
            {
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
        public string DataAplicacaoFormatada
        {
            get
            {
                return UtilData.FormataDataDDMMYYYYSeparadorBarra(DataAplicacao);
            }
        }

        [JsonIgnore]
        public string AliquotaIRFormatada
        {
            get
            {
                // N2 with pt-BR always shows two decimals with a comma, e.g. an AliquotaIR of 22.5
                // becomes "22,50%".
                return AliquotaIR.ToString("N2", new CultureInfo("pt-BR")) + "%";
            }
        }

        [JsonIgnore]
        public string QuantidadeFormatada
        {
            get
            {
                // Uses the same pt-BR "n" format, so 1234.5 becomes "1.234,50".
                return string.Format(new CultureInfo("pt-BR"), "{0:n}", Quantidade);
            }
        }
        [JsonIgnore]
        public string Rentabilidade_AcumuladaFormatada
        {
            get
            {
                // Rounded to two decimals with pt-BR separators, e.g. 3.456 gives "3,46%".
                return string.Format(new CultureInfo("pt-BR"), "{0:n}", Rentabilidade_Acumulada) + "%";
            }
        }
        [JsonIgnore]
        public string TempoAplicacao_DiasCorridosFormatado
        {
            get
            {
                // Integer days plus a fixed suffix, e.g. 30 becomes "30 dias". The default integer
                // format adds no grouping, so 1500 stays "1500 dias".
                return TempoAplicacao_DiasCorridos.ToString() + " dias";
            }
        }
        #endregion

        #region Metodos
        private string ObterCorTipoTitulo(int codigo)
        {
            switch (codigo)
            {

                case Indexador.SELIC:
                    return "CorTituloSelic";
                case Indexador.PREFIXADO:
                    return "CorTituloPrefixado";
                case Indexador.IGPM:
                case Indexador.IPCA:
                case Indexador.TODOS_INFLACAO:
                    return "CorTituloPosFixado";
                default:
                    return "CorTextoEscuro";
            }
        }
        #endregion
    }
}

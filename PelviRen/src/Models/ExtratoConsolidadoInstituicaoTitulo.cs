/*
 * Represents one title row in an institution's consolidated statement, combining amounts and taxes
 * from JSON with screen state the caller sets. IsPrimeiroTitulo, the three Edicao strings and
 * CorTitulo go through SetProperty and notify on change, as do the inherited card fields. The JSON
 * amounts and the institution and date fields are plain auto-properties with no notification. The
 * Formatado getters always format the numeric values, whatever the Edicao strings hold.
 */
using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    public class ExtratoConsolidadoInstituicaoTitulo : EntidadeExpandirRetrairTela
    {
        private bool _possuiValorBloqueado=false;
        private bool _possuiIOF;
        private bool _isPrimeiroTitulo;
        private string _valorLiquidoEdicao;
        private string _valorBrutoEdicao;
        private string _valorInvestidoEdicao;
        private string _corTitulo;


        /// <summary>
        /// Nested title data from JSON key TrsrBd; it stays null when the key is absent.
        /// </summary>
        [JsonProperty("TrsrBd")]
        public Titulo Titulo { get; set; }

        /// <summary>
        /// The amounts below are read from JSON and never reformatted in place; display text comes
        /// from the Formatado getters.
        /// </summary>
        [JsonProperty("invdAmt")]
        public double ValorInvestido { get; set; }

        [JsonProperty("grssAmt")]
        public double ValorBruto { get; set; }

        [JsonProperty("netAmt")]
        public double ValorLiquido { get; set; }

        [JsonProperty("bdQty")]
        public double QuantidadeTotal { get; set; }

        /// <summary>
        /// The blocked amount from blckdAmt drives both PossuiValorBloqueado and
        /// ValorBloqueadoFormatado.
        /// </summary>
        [JsonProperty("blckdAmt")]
        public double ValorBloqueado { get; set; }

        [JsonProperty("ctdyFee")]
        public double ValorTaxaB3 { get; set; }

        [JsonProperty("ptyFee")]
        public double ValorTaxaIF { get; set; }

        [JsonProperty("evsFinTxTax")]
        public double ValorIOF { get; set; }

        [JsonProperty("evsIncmTax")]
        public double ValorIR { get; set; }

        #region GetSetTela
        /// <summary>
        /// True only when ValorBloqueado is strictly positive; zero or a negative value gives
        /// false.
        /// </summary>
        [JsonIgnore]
        public bool PossuiValorBloqueado
        {
            get
            {
                return ValorBloqueado > 0;
            }
            set
            {
                _possuiValorBloqueado = value;
            }
        }

        [JsonIgnore]
        public bool PossuiIOF
        {
            // Same rule for IOF: true only when ValorIOF is above zero.
            get { return ValorIOF > 0; }
            set { _possuiIOF = value; }
        }

        /// <summary>
        /// Set by the caller, since it is JsonIgnore, and raises a change notification so a bound
        /// view updates.
        /// </summary>
        [JsonIgnore]
        public bool IsPrimeiroTitulo
        {
            get { return _isPrimeiroTitulo; }
            set { SetProperty(ref _isPrimeiroTitulo, value); }
        }

        /// <summary>
        /// These Edicao strings hold the text the home screen shows for the amounts (masked while
        /// the values are hidden), separate from the numeric amounts read from JSON.
        /// </summary>
        [JsonIgnore]
        public string ValorLiquidoEdicao
        {
            get { return _valorLiquidoEdicao; }
            set { SetProperty(ref _valorLiquidoEdicao, value); }
        }

        [JsonIgnore]
        public string ValorBrutoEdicao
        {
            get { return _valorBrutoEdicao; }
            set { SetProperty(ref _valorBrutoEdicao, value); }
        }

        [JsonIgnore]
        public string ValorInvestidoEdicao
        {
            get { return _valorInvestidoEdicao; }
            set { SetProperty(ref _valorInvestidoEdicao, value); }
        }

        /// <summary>
        /// Unlike the analytic row, this color is not computed here. It holds whatever string the
        /// caller stores and notifies on change.
        /// </summary>
        [JsonIgnore]
        public string CorTitulo
        {
            get
            {
                return _corTitulo;
            }
            set { SetProperty(ref _corTitulo, value); }
        }
        /// <summary>
        /// The institution code, name and position fields are JsonIgnore auto-properties the caller
        /// copies in. They stay 0 or null until set and raise no notification.
        /// </summary>
        [JsonIgnore]
        public int CodigoInstituicao { get; set; }

        [JsonIgnore]
        public string NomeInstituicao { get; set; }

        [JsonIgnore]
        public string AnoMesPosicao { get; set; }

        [JsonIgnore]
        public string DataPosicao { get; set; }

        /// <summary>
        /// Money getters pass two decimal places to FormataNumeroComMoeda and are recomputed on
        /// each read.
        /// </summary>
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
        public string ValorBloqueadoFormatado
        {
            get
            {
                return UtilFormatacao.FormataNumeroComMoeda(ValorBloqueado, 2);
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
        public string QuantidadeTotalFormatada
        {
            get
            {
                // pt-BR "n" format, so 1234.5 becomes "1.234,50".
                return string.Format(new System.Globalization.CultureInfo("pt-BR"), "{0:n}", QuantidadeTotal);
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

        #endregion
    }
}

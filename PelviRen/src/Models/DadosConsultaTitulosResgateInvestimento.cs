/*
 * Redemption or investment entry for a bond, with quantity, gross amount, operation date, status
 * and protocol. It derives from Prism's BindableBase so its one settable display property can
 * notify bound views.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Prism.Mvvm;
using PelviRen.Utils;

namespace PelviRen.Models
{
    public class DadosConsultaTitulosResgateInvestimento : BindableBase
    {
        [JsonProperty("TrsrBd")]
        public Titulo Titulo { get; set; }

        [JsonProperty("bdQty")]
        public double Quantidade { get; set; }

        [JsonProperty("oprnDt")]
        public DateTime DataOperacao { get; set; }

        [JsonProperty("bdOprnPrtcolSts")]
        public string SituacaoTituloAgendado { get; set; }

        [JsonProperty("bdOprnPrtcolStsDesc")]
        public string DescricaoSituacaoTituloAgendado { get; set; }

        [JsonProperty("grssAmt")]
        public double Valor { get; set; }

        [JsonProperty("OprnPrtcol")]
        public Operacao Operacao { get; set; }

        [JsonIgnore]
        private string _dataOperacaoFormatada;

        [JsonIgnore]
        public bool IsExibeLinkMotivoSituacao => !string.IsNullOrEmpty(DescricaoSituacaoTituloAgendado);

        /// <summary>
        /// Hides the operation button when there is no operation or its protocol number is not
        /// positive.
        /// </summary>
        [JsonIgnore]
        public bool IsExibeBotaoVerOperacao => Operacao?.NumeroProtocolo > 0;

        [JsonIgnore]
        public string ValorFormatado => UtilFormatacao.FormataNumeroComMoeda(Valor);
        
        /// <summary>
        /// Creates a pt-BR culture on each read and shows two decimals, so 1234.5 becomes
        /// "1.234,50".
        /// </summary>
        [JsonIgnore]
        public string QuantidadeFormatada => string.Format(new CultureInfo("pt-BR"), "{0:N2}", Quantidade);

        /// <summary>
        /// Not derived from DataOperacao, so a caller must assign it. SetProperty raises
        /// PropertyChanged only when the value actually changes.
        /// </summary>
        public string DataOperacaoFormatada
        {
            get { return _dataOperacaoFormatada; }
            set { SetProperty(ref _dataOperacaoFormatada, value); }
        }
    }
}

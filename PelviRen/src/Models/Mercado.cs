using System;
using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>Classe do mercado</summary>
    public class Mercado
    {
        /// <summary>Situação Aberto.</summary>
        public const int SITUACAO_ABERTO = 1;

        /// <summary>Situação suspenso.</summary>
        public const int SITUACAO_SUSPENSO = 2;

        /// <summary>Situação fechado.</summary>
        public const int SITUACAO_FECHADO = 3;

        /// <summary>Situação Agendamento.</summary>
        public const int SITUACAO_AGENDAMENTO = 4;

        /// <summary>Campo para obter Data e Hora de Abertura do Mercado</summary>
        [JsonProperty("opngDtTm")]
        public DateTime DataHoraAbertura { get; set; }

        /// <summary>Campo para obter Data e Hora de Fechamento do Mercado</summary>
        [JsonProperty("clsgDtTm")]
        public DateTime DataHoraFechamento { get; set; }

        /// <summary>Campo para obter Data e hora para última atualização das cotações</summary>
        [JsonProperty("qtnDtTm")]
        public DateTime DataHoraUltimaAtualizacaoCotacoes { get; set; }

        /// <summary>Campo para obter o código da situação do Mercado.</summary>
        [JsonProperty("stsCd")]
        public int Situacao { get; set; }

        /// <summary>Campo para obter a descrição da situação do Mercado.</summary>
        [JsonProperty("sts")]
        public string DescricaoSituacao { get; set; }
    }
}

/*
 * Result of an income calculation holding the investor, the custody participant, the bond and the
 * estimate. Callers can only read these properties and must set them through the Setar methods,
 * which reject null for all but the estimate.
 */
using System;
using Newtonsoft.Json;
using PelviRen.ValueObjects;

namespace PelviRen.Models
{
    public class CalculoRendaMaisResponse
    {
        [JsonProperty("investor")]
        public Investidor Investidor { get; private set; }

        [JsonProperty("participant")]
        public Participante Participante { get; private set; }
        [JsonProperty("treasuryBond")]
        public TituloPublico Titulo { get; private set; }

        [JsonProperty("estimation")]
        public EstimativaRendaMais Estimativa { get; private set; }

        public void SetarInvestidor(Investidor investidor)
        {
            Investidor = investidor ?? throw new ArgumentNullException(nameof(investidor), "Investidor inválido ou não informado");
        }

        public void SetarParticipante(Participante participante)
        {
            Participante = participante ?? throw new ArgumentNullException(nameof(participante), "Agente de custódia inválido ou não informado");
        }

        public void SetarTituloPublico(TituloPublico tituloPublico)
        {
            Titulo = tituloPublico ?? throw new ArgumentNullException(nameof(tituloPublico), "Título público não informado ou inválido");
        }

        /// <summary>
        /// Unlike the other setters, this one accepts null, which clears the estimate.
        /// </summary>
        public void SetarEstimativa(EstimativaRendaMais estimativa)
        {
            Estimativa = estimativa;
        }
    }
}

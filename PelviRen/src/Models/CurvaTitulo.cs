/*
 * Bond curve response holding the bond name, maturity, Selic code and curve points, with the key
 * order fixed for serialization.
 */
using Newtonsoft.Json;
using System;
using PelviRen.Models.Servicos;

namespace PelviRen.Models
{
    public class CurvaTitulo : BaseB3Response
    {
        [JsonProperty("treasuryBondName", Order = 0)]
        public string NomeTitulo { get; set; }

        [JsonProperty("maturityDate", Order = 1)]
        public DateTime VencimentoTitulo { get; set; }

        [JsonProperty("selicCode", Order = 2)]
        public string CodigoSelic { get; set; }

        /// <summary>
        /// Starts as an empty array, so a payload without "curves" still gives an array that can be
        /// enumerated.
        /// </summary>
        [JsonProperty("curves", Order = 3)]
        public Curva[] Curvas { get; set; } = new Curva[0];

        public override string ToString()
        {
            return $"Nome do Título: {NomeTitulo}; Vencimento do Título: {VencimentoTitulo}; Código Selic: {CodigoSelic};";
        }
    }
}

/*
 * Immutable query for a bond curve: bond code, reference date, optional cutoff date, agreed rate
 * and quantity. Values are set only through the constructors and serialized with a fixed key
 * order.
 */
using Newtonsoft.Json;
using System;

namespace PelviRen.Models
{
    public class CurvaTituloConsulta
    {
        [JsonProperty("treasuryBondCode", Order = 0)]
        public int CodigoTituloPublico { get; private set; }

        [JsonProperty("referenceDate", Order = 1)]
        public DateTime DataReferencia { get; private set; }

        [JsonProperty("cutoffDate", Order = 2)]
        public DateTime? DataCorte { get; private set; }

        [JsonProperty("agreedRate", Order = 3)]
        public decimal TaxaPactuada { get; private set; }

        [JsonProperty("bondQuantity", Order = 4)]
        public decimal QuantidadeTitulo { get; private set; }

        /// <summary>
        /// Protected, so only derived types can build an instance this way. Every value stays at
        /// its default and DataCorte stays null.
        /// </summary>
        protected CurvaTituloConsulta()
        {

        }

        /// <summary>
        /// Defaults the cutoff to DateTime.Today, which is midnight of the current local day. As a
        /// result, DataCorte is never null when a public constructor is used.
        /// </summary>
        public CurvaTituloConsulta(int codigoTituloPublico, DateTime dataReferencia, decimal taxaPactuada, decimal quantidadeTitulo) :
            this(codigoTituloPublico, dataReferencia, taxaPactuada, quantidadeTitulo, DateTime.Today)
        {

        }

        public CurvaTituloConsulta(int codigoTituloPublico, DateTime dataReferencia, decimal taxaPactuada, decimal quantidadeTitulo, DateTime dataCorte)
        {
            CodigoTituloPublico = codigoTituloPublico;
            DataReferencia = dataReferencia;
            DataCorte = dataCorte;
            TaxaPactuada = taxaPactuada;
            QuantidadeTitulo = quantidadeTitulo;
        }
    }
}

/*
 * Target value and monthly quantity, bound from JSON, whose constructor rejects negatives.
 */
using System;
using Newtonsoft.Json;

namespace PelviRen.ValueObjects
{
    public class EstimativaRendaMais
    {
        [JsonProperty("targetAmount")]
        public Decimal Valor { get; set; }

        [JsonProperty("mounthQuantity")]
        public Decimal QuantidadeMensal { get; set; }

        /// <summary>
        /// Both arguments default to zero, so a parameterless call gives 0 and 0. The range checks
        /// run only here; the public setters accept any value later.
        /// </summary>
        public EstimativaRendaMais(Decimal valor = 0, Decimal quantidadeMensal = 0)
        {
            if (valor < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(valor), "O valor da estimativa não pode ser menor do que zero");
            }

            if (quantidadeMensal < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(quantidadeMensal), "A quantidade mensal não pode ser menor do que zero");
            }

            Valor = valor;
            QuantidadeMensal = quantidadeMensal;
        }
    }
}

/*
 * Identifies a public bond by a positive integer code sent as "treasuryBondCode". The public
 * constructor rejects zero or negative codes, while the protected one lets JSON fill the private
 * setter.
 */
namespace PelviRen.Models
{
    using Newtonsoft.Json;
    using System;

    public class TituloPublico
    {
        // required for Json deserialization
        protected TituloPublico() { }

        public TituloPublico(int codigo)
        {
            if (codigo <= 0)
            {
                throw new ArgumentException("O código do título público não foi informado ou é inválido", "codigo");
            }

            Codigo = codigo;
        }

        [JsonProperty("treasuryBondCode")]
        public int Codigo { get; private set; }
    }
}

/*
 * Describes one error as an optional code and title plus a required detail, serialized as code,
 * title and detail. The shorter constructors chain to the three-argument one, which rejects a null
 * or empty detail. The protected constructor lets JSON build instances despite the private
 * setters.
 */
using Newtonsoft.Json;
using System;
using System.Text;

namespace PelviRen.Models.Servicos
{
    public class ErroDetalhe
    {
        public ErroDetalhe(string detalhe)
            : this(null, null, detalhe)
        {
        }

        public ErroDetalhe(string titulo, string detalhe)
            : this(null, titulo, detalhe)
        {
        }

        public ErroDetalhe(string codigo, string titulo, string detalhe)
        {
            Codigo = codigo;
            Titulo = titulo;
            Detalhe = detalhe;

            if (string.IsNullOrEmpty(Detalhe))
            {
                throw new ArgumentNullException("detalhe", "O detalhe do erro não pode ser nulo ou vazio");
            }
        }

        // required for Json deserialization
        protected ErroDetalhe()
        {
        }

        [JsonProperty("code")]
        public string Codigo { get; private set; }

        [JsonProperty("title")]
        public string Titulo { get; private set; }

        [JsonProperty("detail")]
        public string Detalhe { get; private set; }

        [JsonIgnore]
        public bool EhUmaFalhaFatal
        {
            get
            {
                int codigo;
                // Fatal only for a code that parses as a negative integer: "-1" is fatal, while
                // "1" and non-numeric text are not.
                return !string.IsNullOrEmpty(Codigo) && int.TryParse(Codigo, out codigo) && codigo < 0;
            }
        }

        public override string ToString()
        {
            // An empty detail can only appear on a deserialized instance, and in that case the
            // text falls back to the type name.
            if (string.IsNullOrEmpty(Detalhe))
                return base.ToString();

            var detalheBuilder = new StringBuilder();
            if (!string.IsNullOrEmpty(Codigo))
                detalheBuilder.AppendFormat("Código: {0}; ", Codigo);

            if (!string.IsNullOrEmpty(Titulo))
                detalheBuilder.AppendFormat("Título: {0}; ", Titulo);

            // With code "1", no title and detail "x", the result is "Código: 1; Detalhes: x".
            detalheBuilder.AppendFormat("Detalhes: {0}", Detalhe);
            return detalheBuilder.ToString().Trim();
        }
    }
}

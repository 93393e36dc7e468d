using Newtonsoft.Json;
using System;

namespace PelviRen.Models
{
    public class Participante
    {
        /// <summary>
        /// Retorna o cnpj da instituição participante.
        /// </summary>
        [JsonProperty("participantCode")]
        public string Cnpj { get; private set; }

        /// <summary>
        /// Construtor.
        /// </summary>
        protected Participante()
        {
        }

        /// <summary>
        /// Cosntrutor.
        /// </summary>
        /// <param name="cnpj">Cnpj da instituição participante.</param>
        /// <exception cref="ArgumentException">
        /// 1. O Cnpj não foi informado. <br />
        /// 2. O cnpj é invalido;
        /// </exception>
        public Participante(string cnpj)
        {
            // The argument must parse as a long; anything else throws before Cnpj is set.
            if (string.IsNullOrEmpty(cnpj) || !long.TryParse(cnpj, out _))
            {
                throw new ArgumentException("Cnpj inválido ou não informado", nameof(cnpj));
            }

            // Stored exactly as given, with no trimming or stripping.
            this.Cnpj = cnpj;
        }
    }
}

using System;
using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    /// <summary>
    /// Informações do cliente logado no DrataDex.
    /// </summary>
    public class Investidor
    {
        /// <summary>
        /// Retorna o número do CPF.
        /// </summary>
        [JsonProperty("cpfNumber")]
        public string Cpf { get; private set; }

        /// <summary>
        /// Retorna o número do CPF já formatado.
        /// </summary>
        [JsonIgnore]
        public string CpfFormatado
        {
            // Formatting needs exactly 11 characters; any other length, null or empty gives an
            // empty string instead of a partial mask.
            get
            {
                if (string.IsNullOrEmpty(Cpf) || Cpf.Length != 11)
                {
                    return string.Empty;
                }

                // Groups the digits as 3.3.3-2, e.g. "12345678901" becomes "123.456.789-01".
                return Cpf.Substring(0, 3) + "." +
                    Cpf.Substring(3, 3) + "." +
                    Cpf.Substring(6, 3) + "-" +
                    Cpf.Substring(9, 2);
            }
        }

        /// <summary>
        /// Construtor.
        /// </summary>
        protected Investidor()
        {
        }

        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="cpf">CPF do investidor.</param>
        /// <exception cref="ArgumentException">
        /// 1. O CPF não foi informado. <br />
        /// 2. CPF é inválido.
        /// </exception>
        public Investidor(string cpf)
        {
            // Validation runs on the raw argument, before punctuation is stripped, so the
            // validator must accept both masked and unmasked input.
            if (string.IsNullOrEmpty(cpf) || !CPFValidation.IsValid(cpf))
            {
                throw new ArgumentException("CPF inválido ou não informado", nameof(cpf));
            }

            // Stores only digits, with dots and hyphen removed, so CpfFormatado gets the
            // 11-character form it expects.
            this.Cpf = cpf.Trim().Replace("-", string.Empty).Replace(".", string.Empty);
        }
    }
}

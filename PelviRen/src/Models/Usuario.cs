/*
 * Holds a user's CPF, name, passwords and birth date for registration calls, plus the institution
 * list and display helpers, which are excluded from JSON. The mock flags at the end are also
 * marked JsonIgnore.
 */
namespace PelviRen.Models
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using PelviRen.Utils;

    public class Usuario
    {
        #region Propriedades referentes a chamada de consultar cadastros

        /// <summary>
        /// Has no JsonProperty attribute, so Json.NET uses the property name "CPF" as the key.
        /// </summary>
        public string CPF { get; set; }

        [JsonProperty("prnrNm")]
        public string Nome { get; set; }

        [JsonProperty("curPssd")]
        public string Senha { get; set; }

        [JsonProperty("newPssd")]
        public string NovaSenha { get; set; }

        [JsonProperty("birthDt")]
        public string DataNascimento { get; set; }

        #endregion
        #region Demais propriedades

        [JsonIgnore]
        public List<InstituicaoFinanceira> ListaInstituicaoFinanceira { get; set; }

        #endregion
        #region Métodos de interface

        /// <summary>
        /// A null CPF yields an empty string instead of reaching the formatter.
        /// </summary>
        [JsonIgnore]
        public string CPFFormatado => CPF == null ? String.Empty : UtilFormatacao.FormataCPF(CPF.ToString());

        /// <summary>
        /// Takes the text before the first space, so "Ana Maria" gives "Ana" before formatting.
        /// </summary>
        [JsonIgnore]
        public string PrimeiroNome => UtilFormatacao.FormataNome(Nome.Split(' ')[0]);

        #endregion

        #region Mock C#

        [JsonIgnore]
        public bool SenhaExpiradaMock { get; set; }

        [JsonIgnore]
        public bool BloqueadoMock { get; set; }

        [JsonIgnore]
        public int NumTentativasLoginIcorretoMock { get; set; }

        [JsonIgnore]
        public string DescricaoMock { get; set; }

        [JsonIgnore]
        public bool TemResumoPosicaoMock { get; set; }

        [JsonIgnore]
        public bool TemSonhosMock { get; set; }

        #endregion Mock C#
    }
}

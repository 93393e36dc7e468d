/*
 * Response listing the registered financial institutions, read from the "PtyList" JSON key, on top
 * of BaseB3Response's members.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    public class InvestorFinancialInstitutionResponse : BaseB3Response
    {
        /// <summary>
        /// Instituições financeiras cadastradas
        /// </summary>
        [JsonProperty("PtyList")]
        public List<InstituicaoFinanceira> ListaInstituicaoFinanceira { get; set; }
    }
}

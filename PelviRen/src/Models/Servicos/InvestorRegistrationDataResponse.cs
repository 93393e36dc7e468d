using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Registration details come under Invstr and institutions under PtyList; either stays null
    /// when its key is missing.
    /// </summary>
    public class InvestorRegistrationDataResponse : BaseB3Response
    {
        /// <summary>
        /// Detalhes cadastrais do usuário
        /// </summary>
        [JsonProperty("Invstr")]
        public DadosCadastrais DadosCadastrais { get; set; }

        /// <summary>
        /// Instituições financeiras cadastradas
        /// </summary>
        [JsonProperty("PtyList")]
        public List<InstituicaoFinanceira> ListaInstituicaoFinanceira { get; set; }
    }
}

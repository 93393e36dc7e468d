/*
 * Wraps the returned account levels and answers level checks over them; each Id is kept as a
 * string, so the checks compare text or convert it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelviRen.Models.Servicos
{
    public class NivelContaGovBrResponse : BaseProcessingStatus
    {
        public List<NivelContaGovBr> Niveis { get; set; } = new List<NivelContaGovBr>();

        public bool ContemNivel(int nivelId)
        {
            // String match: 2 matches "2" but not "02".
            return Niveis.Any(nivel => nivelId.ToString().Equals(nivel.Id));
        }

        public bool PossuiNivelMinimo()
        {
            // Any Id above 1 counts; a non-numeric Id makes Convert.ToInt32 throw.
            return Niveis.Any(nivel => Convert.ToInt32(nivel.Id) > 1);
        }
    }

    public class NivelContaGovBr
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonIgnore]
        public string Descricao
        {
            get
            {
                switch (Id)
                {
                    case "2": return "Prata";
                    case "3": return "Ouro";
                    // Any other Id, null included, gives Bronze.
                    default: return "Bronze";
                }
            }
        }

        [JsonProperty("dataAtualizacao")]
        public DateTime DataAtualizacao { get; set; }
    }
}

/*
 * Carries the investor's e-mail address, bound to JSON key "email".
 */
using Newtonsoft.Json;

namespace PelviRen.Models
{
    public class Email
    {
        #region Propriedades

        [JsonProperty("email")]
        public string EmailInvestidor { get; set; }

        #endregion
    }
}

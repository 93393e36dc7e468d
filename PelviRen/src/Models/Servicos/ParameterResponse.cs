/*
 * Parameter lookup result whose ToString prints name, code and description when the call succeeded
 * and a description exists, and otherwise falls back to the base text.
 */
using Newtonsoft.Json;

namespace PelviRen.Models.Servicos
{
    public class ParameterResponse : BaseProcessingStatus
    {
        [JsonProperty("parameterCode")]
        public int ParameterCode { get; set; }

        [JsonProperty("parameterName")]
        public string ParameterName { get; set; }

        [JsonProperty("parameterDescription")]
        public string ParameterDescription { get; set; }

        public override string ToString()
        {
            if (Success && !string.IsNullOrEmpty(ParameterDescription))
            {
                // Name X, code 7 and description Y give "X (7): Y".
                return string.Format("{0} ({1}): {2}", ParameterName, ParameterCode, ParameterDescription);
            }

            return base.ToString();
        }
    }
}

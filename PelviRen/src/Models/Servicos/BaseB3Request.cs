/*
 * Wraps any request body under the "data" JSON key.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;

    public class BaseB3Request<TRequest> where TRequest : class
    {
        [JsonProperty("data")]
        public TRequest Data { get; set; }
    }
}

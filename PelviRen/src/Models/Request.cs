using Newtonsoft.Json;

namespace DrataDex.Core.Model
{
    /// <summary>
    /// Envelope das requisições das APIs novas: o conteúdo vai em "data", como na resposta
    /// (BaseB3OpenBankingResponse).
    /// </summary>
    public class Request<T>
    {
        public Request()
        {
        }

        public Request(T data)
        {
            Data = data;
        }

        [JsonProperty("data")]
        public T Data { get; set; }
    }
}

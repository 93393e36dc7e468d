using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace PelviRen.Servicos
{
    /// <summary>
    /// Conexão com as APIs legadas. O resultado de cada chamada fica nas propriedades até a chamada seguinte.
    /// </summary>
    public interface IConexaoHttpForLegacy
    {
        string MensagemErroChamadaHttp { get; }

        Exception ExcecaoChamadaHttp { get; }

        bool HouveExcecao { get; }

        bool SucessoChamadaHTTP { get; }

        Task<T> GetAsync<T>(string uri);

        Task<HttpResponseMessage> GetAsync(string uri);

        Task<T> PostAsync<T>(string uri, object objPost);

        Task<HttpResponseMessage> PostAsync(HttpRequestMessage httpRequestMessage);

        Task<T> PutAsync<T>(string uri, object objPut);

        Task<T> DeleteAsync<T>(string uri);

        Task<HttpResponseMessage> PostFormUrlEncodedContentAsync(string uri, Dictionary<string, string> dictParametros, AuthenticationHeaderValue authorization);
    }
}

/*
 * Generic HTTP contract: typed GET, POST, PUT and DELETE, plus a form POST with an explicit
 * authorization header. The success flag, error message and exception are read through separate
 * methods rather than from the typed result.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace PelviRen.Servicos
{
    public interface IConexaoHttp
    {
        bool SucessoChamadaHTTP();

        string ObtemMensagemErroChamadaHTTP();

        Exception ObtemExcecaoChamadaHTTP();

        Task<T> GetAsync<T>(string uri);

        Task<T> PostAsync<T>(string uri, object objPost);

        Task<T> PutAsync<T>(string uri, object objPut);

        Task<T> DeleteAsync<T>(string uri);

        Task<HttpResponseMessage> PostFormUrlEncodedContentAsync(string uri, Dictionary<string, string> dictParametros, AuthenticationHeaderValue authorization);
    }
}

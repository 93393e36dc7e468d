/*
 * Runs an HttpListener on a free loopback port and points a ConexaoHttpForLegacy at it, built with
 * a session that already holds a token. Each test queues one scripted reply per request it
 * expects. The background loop AtenderAsync records each request's Authorization header and then
 * runs the next queued reply, so replies go out in queue order and the header list doubles as a
 * request count. The tests then read SucessoChamadaHTTP, MensagemErroChamadaHttp or
 * ExcecaoChamadaHttp. Dispose closes the listener, which makes the pending GetContextAsync throw
 * and ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PelviRen.Converters;
using PelviRen.DadosLocais;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;
using Xunit;

namespace PelviRen.Tests
{
    // Rules of the legacy connection (ConexaoHttpBase + ConexaoHttpForLegacy) that every call of
    // ServicoB3 and the use cases rest on: success, the status markers the use cases turn into
    // exceptions, the maintenance page, the session token and the GET retry.
    [Collection("Ambiente")]
    public class ConexaoHttpTests : IDisposable
    {
        private readonly HttpListener _servidor = new HttpListener();
        private readonly string _base;
        /// <summary>
        /// One entry per incoming request, consumed in order, so a test must queue exactly as many
        /// replies as requests it expects, including retries.
        /// </summary>
        private readonly Queue<Action<HttpListenerContext>> _respostas = new Queue<Action<HttpListenerContext>>();
        /// <summary>
        /// Filled from the listener loop's task, hence the lock where it is written; one entry per
        /// request, and null when no Authorization header was sent.
        /// </summary>
        private readonly List<string> _autorizacoes = new List<string>();
        private readonly DadosSessao _sessao = new DadosSessao();
        private readonly ConexaoHttpForLegacy _conexao;

        public ConexaoHttpTests()
        {
            var porta = PortaLivre();
            // HttpListener prefixes must end with a slash; the same base string also prefixes
            // every request URL in the tests.
            _base = $"http://127.0.0.1:{porta}/";
            _servidor.Prefixes.Add(_base);
            _servidor.Start();
            // Not awaited: the loop serves requests for the lifetime of this test instance and
            // returns when Dispose closes the listener.
            Task.Run(AtenderAsync);

            // The session is initialised before the token is saved; the first test expects the
            // connection to send it as "Bearer token-do-usuario".
            _sessao.InicializarSessao(new Usuario { CPF = "52998224725", Nome = "Investidor" });
            _sessao.SalvarTokenAutenticacaoCorrente("token-do-usuario");

            // UTC dates, nulls left out, enums as strings and the Tesouro date format, the same
            // settings DadosLocaisTests builds.
            var settings = new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc, NullValueHandling = NullValueHandling.Ignore };
            settings.Converters.Add(new StringEnumConverter());
            settings.Converters.Add(new TesouroDateTimeConverter());
            _conexao = new ConexaoHttpForLegacy(settings, _sessao, new TelemetriaNula());
        }

        [Fact]
        public async Task Resposta_200_e_sucesso_com_o_corpo_lido_e_o_token_da_sessao()
        {
            Responde(200, "{\"parameterCode\":551,\"parameterDescription\":\"API\"}");

            var resposta = await _conexao.GetAsync<ParameterResponse>(_base + "td/api/v1.0/Parametro");

            Assert.True(_conexao.SucessoChamadaHTTP);
            Assert.Equal("API", resposta.ParameterDescription);
            // Assert.Single also proves that exactly one request was made.
            Assert.Equal("Bearer token-do-usuario", Assert.Single(_autorizacoes));
        }

        /// <summary>
        /// The second argument is the reply body and the third the message the connection must
        /// expose: an empty 401 or 403 gives its marker, a 401 with a body passes the body text
        /// through, and a 500 gives "response.StatusCode = 500. ".
        /// </summary>
        [Theory]
        [InlineData(401, "", "IndicadorSessaoExpirada401")]
        [InlineData(401, "CLIENT ID INVALIDO", "CLIENT ID INVALIDO")]
        [InlineData(403, "", "IndicadorSessaoExpirada403")]
        [InlineData(500, "", "response.StatusCode = 500. ")]
        public async Task Status_de_falha_vira_o_indicador_que_os_use_cases_leem(int status, string corpo, string mensagem)
        {
            Responde(status, corpo);

            var resposta = await _conexao.PostAsync<ParameterResponse>(_base + "td/api/v1.0/Investment", new { cd = 1 });

            // On failure the connection returns null rather than throwing, and leaves the outcome
            // in its properties.
            Assert.Null(resposta);
            Assert.False(_conexao.SucessoChamadaHTTP);
            Assert.Equal(mensagem, _conexao.MensagemErroChamadaHttp);
        }

        [Fact]
        public async Task Pagina_de_manutencao_e_falha_com_SistemaEmManutencaoException()
        {
            // The status is 200, but an HTML maintenance page must still count as a failure and
            // carry the exception.
            Responde(200, "<html>Sistema indispon&iacute;vel para manuten&ccedil;&atilde;o</html>");

            await _conexao.GetAsync<ParameterResponse>(_base + "td/api/v1.0/PositionSummary");

            Assert.False(_conexao.SucessoChamadaHTTP);
            Assert.IsType<SistemaEmManutencaoException>(_conexao.ExcecaoChamadaHttp);
        }

        [Fact]
        public async Task GET_tenta_de_novo_quando_o_envio_falha()
        {
            _respostas.Enqueue(contexto =>
            {
                // The connection drops in the middle of the body.
                contexto.Response.ContentLength64 = 100;
                contexto.Response.OutputStream.Write(new byte[] { (byte)'{' }, 0, 1);
                contexto.Response.OutputStream.Flush();
                contexto.Response.Abort();
            });
            // Served to the retry; the GET only succeeds if the connection asks a second time.
            Responde(200, "{\"parameterDescription\":\"Legado\"}");

            var resposta = await _conexao.GetAsync<ParameterResponse>(_base + "td/api/v1.0/TreasuryBondsInfo/1");

            Assert.True(_conexao.SucessoChamadaHTTP);
            Assert.Equal("Legado", resposta.ParameterDescription);
            // Two recorded headers mean two requests, so the first failure was retried once and
            // succeeded.
            Assert.Equal(2, _autorizacoes.Count);
        }

        /// <summary>
        /// Queues a reply that sets the status before writing, because the headers go out with the
        /// first write, then closes the response so the client sees a complete body.
        /// </summary>
        private void Responde(int status, string corpo)
        {
            _respostas.Enqueue(contexto =>
            {
                var bytes = Encoding.UTF8.GetBytes(corpo);
                contexto.Response.StatusCode = status;
                contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
                contexto.Response.Close();
            });
        }

        private async Task AtenderAsync()
        {
            while (_servidor.IsListening)
            {
                HttpListenerContext contexto;
                try
                {
                    // Waits for the next request; this throws once Dispose has closed the
                    // listener.
                    contexto = await _servidor.GetContextAsync();
                }
                catch (Exception)
                {
                    // Ends the loop quietly when the listener has been closed.
                    return;
                }

                lock (_autorizacoes)
                {
                    _autorizacoes.Add(contexto.Request.Headers["Authorization"]);
                }
                // The reply runs on this loop before the next context is accepted, so requests are
                // answered one at a time.
                _respostas.Dequeue()(contexto);
            }
        }

        /// <summary>
        /// Binding port 0 lets the OS choose a free port, which is read and released. Another
        /// process could take it before the HttpListener starts.
        /// </summary>
        private static int PortaLivre()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var porta = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return porta;
        }

        public void Dispose()
        {
            // The connection is disposed before the listener is closed, which also ends
            // AtenderAsync.
            _conexao.Dispose();
            _servidor.Close();
        }

        /// <summary>
        /// Implements ITelemetria with empty methods, so logging has no effect during these tests.
        /// </summary>
        private class TelemetriaNula : ITelemetria
        {
            public void LogarInfo(string descricao, Dictionary<string, string> props = null) { }

            public void LogarErro(string descricao, Exception ex = null, Dictionary<string, string> props = null) { }

            public void VerificarLogarTempoChamadaApi(string uri, string verboHttp, long tempoChamadaEmMilissegundos, string infoAdicional = null) { }
        }
    }
}

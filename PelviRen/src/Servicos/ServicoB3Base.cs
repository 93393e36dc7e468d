/*
 * Shares one HTTP connection among derived services and maps that connection's last call outcome
 * onto typed responses: on failure a new response carries the connection's error message and
 * exception, otherwise the given response is marked successful.
 */
using System;
using PelviRen.Models.Servicos;

namespace PelviRen.Servicos
{
    public abstract class ServicoB3Base : ServicosBase
    {
        protected IConexaoHttpForLegacy _conexaoHttp;

        protected ServicoB3Base(IConexaoHttpForLegacy conexaoHttp, ITelemetria telemetria) : base(telemetria)
        {
            _conexaoHttp = conexaoHttp;
        }

        protected TResponse CriarRespostaComFalha<TResponse>()
            where TResponse : BaseB3Response
        {
            // CreateInstance throws unless TResponse has a public parameterless constructor.
            TResponse retorno = Activator.CreateInstance<TResponse>();
            retorno.SucessoChamadaHTTP = false;
            retorno.DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp;
            retorno.Excecao = _conexaoHttp.ExcecaoChamadaHttp;

            return retorno;
        }

        protected TResponse ProcessarRetorno<TResponse>(TResponse response)
            where TResponse : BaseB3Response
        {
            // On failure the passed response is discarded.
            if (!_conexaoHttp.SucessoChamadaHTTP)
            {
                return CriarRespostaComFalha<TResponse>();
            }

            response.SucessoChamadaHTTP = true;
            return response;
        }
    }
}

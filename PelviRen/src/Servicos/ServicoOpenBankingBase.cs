/*
 * Base for services that turn an exception into an error response instead of letting it propagate.
 * Each exception produces a processing-timestamp meta tag and an error entry with a code, a fixed
 * user message and the exception message, and it is logged through the inherited telemetry.
 */
using PelviRen.Models.Servicos;
using PelviRen.Utils;
using System;

namespace PelviRen.Servicos
{
    public abstract class ServicoOpenBankingBase : ServicosBase
    {
        protected IConexaoHttpForOpenBanking _conexaoHttp;

        protected ServicoOpenBankingBase(IConexaoHttpForOpenBanking conexaoHttp , ITelemetria telemetria) : base(telemetria)
        {
            _conexaoHttp = conexaoHttp;
        }

        private string DefinirCodigoErroPelaExcecao(Exception exception)
        {
            // Argument exceptions and VersaoDesatualizadaException map to "1" and any other
            // exception maps to "-1"; an InvalidOperationException, for example, yields "-1".
            var retorno = "-1";
            if (exception is ArgumentException || exception is ArgumentNullException || exception is VersaoDesatualizadaException)
                retorno = "1";
            return retorno;
        }

        private void SetarInformacoesDaExcecao(BaseB3OpenBankingResponse result, string servico, Exception exception)
        {
            // Records local time to the millisecond, in year-month-day hour:minute:second.fff
            // form.
            result.AdicionarMetaTag("processingDatetime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            result.AdicionarErro(DefinirCodigoErroPelaExcecao(exception), "Ops, tivemos um problema", exception.Message);
            Telemetria.LogarErro("Falha na execução do serviço: " + servico, exception);
        }

        protected BaseB3OpenBankingResponse ProcessarRetornoComExcecao(string servico,Exception exception)
        {
            var result = new BaseB3OpenBankingResponse();
            SetarInformacoesDaExcecao(result, servico, exception);
            return result;
        }

        /// <summary>
        /// Handles the exception the same way as ProcessarRetornoComExcecao, but returns the typed
        /// response so that generic callers keep their TResponse.
        /// </summary>
        protected BaseB3OpenBankingResponse<TResponse> ProcessarRetornoGetComExcecao<TResponse>(string servico, Exception exception) where TResponse : class
        {
            var result = new BaseB3OpenBankingResponse<TResponse>();
            SetarInformacoesDaExcecao(result, servico, exception);
            return result;
        }        
    }
}

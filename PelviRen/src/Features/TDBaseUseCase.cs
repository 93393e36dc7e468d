/*
 * Checks server responses for use-case classes and turns every failure into a typed exception, so
 * a caller either gets true or unwinds. The classic response is checked in this order: null,
 * failed HTTP call, negative business code, positive business code. The open-banking response is
 * checked only through its error list. HTTP failures are matched on the error description, with
 * one exception type per known marker, and unknown ones are logged before they are thrown. These
 * exception types are the ones TDBaseViewModel.doAsync catches and turns into dialogs or
 * navigation.
 */
using System.Linq;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features
{
    public class TDBaseUseCase
    {
        /// <summary>
        /// Telemetry sink shared by subclasses and by the failure handlers below.
        /// </summary>
        protected readonly ITelemetria _telemetria;

        public TDBaseUseCase(ITelemetria telemetria)
        {
            _telemetria = telemetria;
        }

        /// <summary>
        /// Returns true only when the HTTP call succeeded and the business code is exactly zero;
        /// every other path throws. BizSts is read only after the HTTP check, because the HTTP
        /// handler never returns. Example: code "-1" throws HttpNaoTratadoException with the
        /// backend description, "3" throws AlertaDialogException carrying DescricaoErro, and "0"
        /// returns true.
        /// </summary>
        protected bool ProcessarResposta(BaseB3Response resposta)
        {
            if (resposta == null)
            {
                // The concrete type name goes to the log, while the user-facing message stays
                // generic.
                _telemetria.LogarErro($"[{this.GetType().Name}] Sem resposta do servidor (b3Response == null)");

                throw new AlertaDialogException("Sem resposta do servidor.");
            }

            if (!resposta.SucessoChamadaHTTP)
            {
                TrataSituacoesSemSucessoChamadaHTTPAsync(resposta);
            }

            // CodigoRetorno is a string and is parsed again on each check. A negative value means
            // a backend processing failure, and that handler always throws.
            if (int.Parse(resposta.BizSts.CodigoRetorno) < 0)
            {
                TrataErroProcessamentoBackendAsync(resposta);
            }

            // Positive codes carry a message meant for the user, so the server's description
            // becomes the dialog text.
            if (int.Parse(resposta.BizSts.CodigoRetorno) > 0)
            {
                throw new AlertaDialogException(resposta.BizSts.DescricaoErro);
            }

            return true;
        }

        /// <summary>
        /// Only the error list is checked. The handler throws UnauthorizedException for the 401 marker
        /// and otherwise logs and throws HttpNaoTratadoException, so any error stops the caller.
        /// </summary>
        protected bool ProcessarResposta(BaseB3OpenBankingResponse resposta)
        {
            if (resposta == null)
            {
                _telemetria.LogarErro($"[{this.GetType().Name}] Sem resposta do servidor (resposta nula)");

                throw new AlertaDialogException("Sem resposta do servidor.");
            }

            if (resposta.PossuiErros())
            {
                TrataSituacoesSemSucessoChamadaHTTPAsync(resposta);
            }

            return true;
        }

        /// <summary>
        /// Maps the HTTP error description to an exception by exact, case-sensitive comparison.
        /// Every branch throws, so this method never returns normally. Only the unmatched case is
        /// logged here, and the raw description goes into both the log and the exception message.
        /// </summary>
        private void TrataSituacoesSemSucessoChamadaHTTPAsync(BaseB3Response response)
        {
            if (response.DescricaoErroChamadaHTTP.Equals("IndicadorSessaoExpirada401"))
            {
                throw new UnauthorizedException();
            }
            else if (response.DescricaoErroChamadaHTTP.Equals("IndicadorSessaoExpirada403"))
            {
                throw new ForbiddenException();
            }
            else if (response.DescricaoErroChamadaHTTP.Equals("CLIENT ID INVALIDO"))
            {
                throw new ClientIdException();
            }
            else if (response.DescricaoErroChamadaHTTP.Equals("IndicadorTokenApiPublicaExpirado"))
            {
                throw new TokenApiException();
            }
            else if (response.DescricaoErroChamadaHTTP.Equals("Sem conexão de dados ativa."))
            {
                throw new SemConexaoException();
            }
            else
            {
                string mensagem = $"Erro ao comunicar com o servidor : {response.DescricaoErroChamadaHTTP}";
                _telemetria.LogarErro($"[{this.GetType().Name}] {mensagem}");

                throw new HttpNaoTratadoException(mensagem);
            }
        }

        /// <summary>
        /// Joins all errors with ';' and searches the joined text, so the 401 marker is found even
        /// inside a longer error string. Any other content is logged and thrown as unhandled.
        /// </summary>
        private void TrataSituacoesSemSucessoChamadaHTTPAsync(BaseB3OpenBankingResponse response)
        {
            if (response.PossuiErros() == false)
            {
                return;
            }

            var listaErros = string.Join(";", response.Erros.Select(x => x.ToString()));
            if (listaErros.Contains("IndicadorSessaoExpirada401"))
            {
                throw new UnauthorizedException();
            }

            _telemetria.LogarErro($"[Falha no processamento da requisição: {listaErros}]");

            throw new HttpNaoTratadoException($"Falha no processamento da requisição: {listaErros}");
        }

        /// <summary>
        /// Always throws. A null description is replaced by an empty string so the message still
        /// formats.
        /// </summary>
        private void TrataErroProcessamentoBackendAsync(BaseB3Response b3Response)
        {
            string descricaoErro = b3Response.BizSts.DescricaoErro ?? string.Empty;

            string mensagem = $"Erro ao realizar processamento no servidor. (BizSts.cd -1) (BizSts.cmpvDesc = {descricaoErro})";
            _telemetria.LogarErro($"[{this.GetType().Name}] {mensagem}");

            throw new HttpNaoTratadoException(mensagem);
        }
    }
}

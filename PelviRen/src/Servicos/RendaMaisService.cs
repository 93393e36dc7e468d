/*
 * Implements IRendaMaisService over the open-banking connection held by ServicoOpenBankingBase.
 * Each method makes one HTTP call to an AppSettings endpoint and returns the connection's envelope
 * unchanged. Save, list, update and delete all target ENDPOINT_Retirements and are told apart by
 * the verb (POST, GET, PUT, DELETE). Estimates use ENDPOINT_Calculator_Retirements, and the
 * statement uses ENDPOINT_Report_Retirments. Every method catches exceptions from its call and
 * hands them, with its own name, to ProcessarRetornoGetComExcecao from the base class.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.ValueObjects;
using PelviRen.ValueObjects.Retirement;

namespace PelviRen.Servicos
{
    /// <summary>
    /// Renda+ calls. Bodies go in the open-banking request envelope ({"data": ...}); any failure
    /// comes back as an error response, never as an exception.
    /// </summary>
    public class RendaMaisService : ServicoOpenBankingBase, IRendaMaisService
    {
        /// <summary>
        /// Passes both dependencies to ServicoOpenBankingBase, from which the methods below reach
        /// the connection as _conexaoHttp.
        /// </summary>
        public RendaMaisService(IConexaoHttpForOpenBanking conexaoHttp, ITelemetria telemetria) : base(conexaoHttp, telemetria)
        {
        }

        public async Task<BaseB3OpenBankingResponse<SimulacaoRendaMaisResponse>> CalcularEstimativasAsync(CalculoRendaMais calculo)
        {
            try
            {
                // The call is awaited inside the try so that a failure of the asynchronous request
                // lands in the catch. Returning the task unawaited would let the failure escape to
                // the caller.
                return await _conexaoHttp.PostAsync<SimulacaoRendaMaisResponse>(AppSettings.ENDPOINT_Calculator_Retirements, new DrataDex.Core.Model.Request<CalculoRendaMais>(calculo));
            }
            catch (Exception e)
            {
                // The error envelope built from the exception and the method name is returned in
                // place of the call's result, so the caller gets the same type either way.
                return ProcessarRetornoGetComExcecao<SimulacaoRendaMaisResponse>(nameof(CalcularEstimativasAsync), e);
            }
        }

        public async Task<BaseB3OpenBankingResponse<List<CalculoRendaMaisResponse>>> ConsultarCalculosSalvosAsync()
        {
            try
            {
                // GET on the same endpoint that SalvarCalculosAsync posts to, read as a list.
                return await _conexaoHttp.GetAsync<List<CalculoRendaMaisResponse>>(AppSettings.ENDPOINT_Retirements);
            }
            catch (Exception e)
            {
                return ProcessarRetornoGetComExcecao<List<CalculoRendaMaisResponse>>(nameof(ConsultarCalculosSalvosAsync), e);
            }
        }

        public async Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> SalvarCalculosAsync(CalculoRendaMais calculo)
        {
            try
            {
                // Same body wrapping as the estimate call, but posted to ENDPOINT_Retirements
                // instead of the calculator endpoint.
                return await _conexaoHttp.PostAsync<CalculoRendaMaisResponse>(AppSettings.ENDPOINT_Retirements, new DrataDex.Core.Model.Request<CalculoRendaMais>(calculo));
            }
            catch (Exception e)
            {
                return ProcessarRetornoGetComExcecao<CalculoRendaMaisResponse>(nameof(SalvarCalculosAsync), e);
            }
        }

        public async Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> AtualizarCalculosAsync(CalculoRendaMais calculo)
        {
            try
            {
                // PUT sends the whole calculation to the bare endpoint, with no code in the URI,
                // unlike the delete.
                return await _conexaoHttp.PutAsync<CalculoRendaMaisResponse>(AppSettings.ENDPOINT_Retirements, new DrataDex.Core.Model.Request<CalculoRendaMais>(calculo));
            }
            catch (Exception e)
            {
                return ProcessarRetornoGetComExcecao<CalculoRendaMaisResponse>(nameof(AtualizarCalculosAsync), e);
            }
        }

        /// <summary>
        /// The saved calculation of the logged investor for the bond: DELETE retirements/{code}.
        /// </summary>
        public async Task<BaseB3OpenBankingResponse<CalculoRendaMaisResponse>> DeletarCalculosAsync(int codigoTitulo)
        {
            try
            {
                // The URI is built by concatenation, so code 5 gives ENDPOINT_Retirements + "/5".
                // No body is sent.
                return await _conexaoHttp.DeleteAsync<CalculoRendaMaisResponse>(AppSettings.ENDPOINT_Retirements + "/" + codigoTitulo);
            }
            catch (Exception e)
            {
                return ProcessarRetornoGetComExcecao<CalculoRendaMaisResponse>(nameof(DeletarCalculosAsync), e);
            }
        }

        public async Task<BaseB3OpenBankingResponse<ConsolidatedStatementReport>> ObterExtratoAsync()
        {
            try
            {
                // Takes no arguments, and the URI is the constant alone.
                return await _conexaoHttp.GetAsync<ConsolidatedStatementReport>(AppSettings.ENDPOINT_Report_Retirments);
            }
            catch (Exception e)
            {
                return ProcessarRetornoGetComExcecao<ConsolidatedStatementReport>(nameof(ObterExtratoAsync), e);
            }
        }
    }
}

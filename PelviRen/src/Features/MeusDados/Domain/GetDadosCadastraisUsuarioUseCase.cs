/*
 * Fetches the user's registration data through the repository, passes the response through the
 * inherited ProcessarResposta, and returns it unchanged.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Features.MeusDados.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.MeusDados.Domain
{
    public class GetDadosCadastraisUsuarioUseCase : TDBaseUseCase, IGetDadosCadastraisUsuarioUseCase
    {
        private readonly IMeusDadosRepository _meusDadosRepository;

        public GetDadosCadastraisUsuarioUseCase(IMeusDadosRepository meusDadosRepository,
            ITelemetria telemetria) : base (telemetria)
        {
            _meusDadosRepository = meusDadosRepository;
        }

        public async Task<InvestorRegistrationDataResponse> GetDadosCadastrais()
        {
            InvestorRegistrationDataResponse response = await _meusDadosRepository.GetDadosCadastrais();
            // If ProcessarResposta throws, the caller never receives the response.
            ProcessarResposta(response);
            return response;
        }
    };
}

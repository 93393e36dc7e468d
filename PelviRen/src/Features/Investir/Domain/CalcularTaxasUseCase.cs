/*
 * Wraps the repository's rate calculation for a list of bonds, so every response goes through the
 * base class's ProcessarResposta before it is returned unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Features.Investir.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Investir.Domain
{
    public class CalcularTaxasUseCase : TDBaseUseCase, ICalcularTaxasUseCase
    {
        readonly IInvestirRepository _investirRepository;

        public CalcularTaxasUseCase(IInvestirRepository investirRepository, ITelemetria telemetria) : base(telemetria)
        {
            _investirRepository = investirRepository;
        }
        public async Task<OperationValueAndTaxCalculationResponse> CalcularTaxas(int codigoTipoTransacao, int codigoInstituicaoFinanceira, List<Titulo> titulos)
        {
            var response = await _investirRepository.CalcularTaxas(codigoTipoTransacao, codigoInstituicaoFinanceira, titulos);
            // Placed after the await, so it sees the completed response; an exception from the
            // repository skips it and propagates to the caller.
            ProcessarResposta(response);
            return response;
        }
    }
}

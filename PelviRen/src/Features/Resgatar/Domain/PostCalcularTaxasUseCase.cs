/*
 * Adapts the inherited CalcularTaxas to IPostCalcularTaxasUseCase, with the redemption repository
 * handed to the base class. PostCalcularTaxas forwards canal, instituicao and titulos unchanged
 * and returns the base task without awaiting it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Features.Investir.Domain;
using PelviRen.Features.Resgatar.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.Resgatar.Domain
{
    /// <summary>
    /// The buy flow's fee calculation under the redemption cart's name.
    /// </summary>
    public class PostCalcularTaxasUseCase : CalcularTaxasUseCase, IPostCalcularTaxasUseCase
    {
        public PostCalcularTaxasUseCase(IResgatarRepository resgatarRepository, ITelemetria telemetria) : base(resgatarRepository, telemetria)
        {
        }

        public Task<OperationValueAndTaxCalculationResponse> PostCalcularTaxas(int canal, int instituicao, List<Titulo> titulos)
        {
            return CalcularTaxas(canal, instituicao, titulos);
        }
    }
}

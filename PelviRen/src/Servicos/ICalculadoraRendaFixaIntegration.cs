/*
 * Fetches a bond curve for the given query inside the BaseB3OpenBankingResponse envelope.
 */
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Servicos
{
    public interface ICalculadoraRendaFixaIntegration
    {
        Task<BaseB3OpenBankingResponse<CurvaTitulo>> ConsultarCurva(CurvaTituloConsulta parametros);
    }
}

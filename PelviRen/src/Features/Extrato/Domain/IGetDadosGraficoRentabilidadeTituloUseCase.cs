/*
 * Returns a title's profitability curve in the generic open-banking response type; only the title
 * code is an int, and every other input is a string.
 */
using System.Threading.Tasks;
using PelviRen.Models;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.Extrato.Domain
{
    public interface IGetDadosGraficoRentabilidadeTituloUseCase
    {
        Task<BaseB3OpenBankingResponse<CurvaTitulo>> GetDadosGraficoRentabilidadeTitulo(int codigoTitulo, string qtdTitulo, string dtAplicacao, string dtPosicao, string rentabilidadeContratada);
    }
}

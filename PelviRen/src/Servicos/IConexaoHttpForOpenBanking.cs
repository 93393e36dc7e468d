using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Servicos
{
    /// <summary>
    /// Conexão com as APIs no formato open banking ({data, errors, meta}). As falhas de HTTP vêm
    /// em Erros; as de envio são lançadas para o serviço.
    /// </summary>
    public interface IConexaoHttpForOpenBanking
    {
        Task<BaseB3OpenBankingResponse<T>> GetAsync<T>(string uri) where T : class;

        Task<BaseB3OpenBankingResponse<T>> PostAsync<T>(string uri, object objPost) where T : class;

        Task<BaseB3OpenBankingResponse<T>> PutAsync<T>(string uri, object objPut) where T : class;

        Task<BaseB3OpenBankingResponse<T>> DeleteAsync<T>(string uri) where T : class;
    }
}

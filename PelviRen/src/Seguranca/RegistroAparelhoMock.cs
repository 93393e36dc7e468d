/*
 * Implements IRegistroAparelho without any network or storage call: every method ignores its
 * arguments and returns a successful result wrapped in a Task, so the registration flow can run
 * without a server.
 */
using PelviRen.Models;
using PelviRen.Models.Servicos;
using System;
using System.Threading.Tasks;

namespace PelviRen.Seguranca
{
  public class RegistroAparelhoMock : IRegistroAparelho
  {
    public Task<bool> AparelhoPossuiRegistroAsync(string cpf)
    {
      // Always reports the device as registered, so a caller never needs to run the registration
      // or activation steps.
      return Task.Run(() => true);
    }

    public Task<CryptoKeyConfirmationResponse> AtivarAparelhoAsync(string cpf, string senha, string codigoAtivacao)
    {

      return Task.Run(() => new CryptoKeyConfirmationResponse()
      {
        CryptoKeyConfirmationResponseDadosCertificado = new CryptoKeyConfirmationResponseDadosCertificado()
        {
          Certificado = "Certificado Mock"
        },
        SucessoChamadaHTTP = true,
        DescricaoErroChamadaHTTP = string.Empty,
        BizSts = new BizSts()
        {
          CodigoRetorno = "200",
          DataHoraProcessamento = DateTime.Now,
          DescricaoErro = string.Empty,
            
        }
        
      });
    }

    public Task<CryptoKeyRequestResponse> RegistrarAparelhoAsync(string cpf, string senha)
    {
      // Returns fixed registration data for an enabled, unsuspended user with SMS authorization,
      // marked as a successful call.
      return Task.Run(() => new CryptoKeyRequestResponse()
      {
        DadosCadastrais = new DadosCadastrais()
        {
          Habilitado = true,
          AutorizacaoSMS = true,
          Celular = "99999999",
          CelularEmAlteracao = false,
          Email = "mock@mock.example",
          Nome = "mock",
          Suspenso = false,

        },
        SucessoChamadaHTTP = true,
        DescricaoErroChamadaHTTP = string.Empty,
        BizSts = new BizSts()
        {
          CodigoRetorno = "200",
          DataHoraProcessamento = DateTime.Now,
          DescricaoErro = string.Empty
        }
      });
    }

  }

}

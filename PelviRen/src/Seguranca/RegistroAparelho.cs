/*
 * Registers and then activates the device for a cpf against remote endpoints, with the local
 * security store holding the state shared between the steps. RegistrarAparelhoAsync creates and
 * saves a device id, builds an RSA-signed PKCS#10 request whose common name is that id, publishes
 * a progress text and posts both with the credentials. AtivarAparelhoAsync must come afterwards:
 * it reads the saved id back, posts it with the activation code, and stores the returned
 * certificate on success. AparelhoPossuiRegistroAsync reports registration by whether that stored
 * certificate is non-empty.
 */
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Prism.Events;
using PelviRen.DadosLocais;
using PelviRen.Dependencias;
using PelviRen.Eventos;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Microsoft.AppCenter.Crashes.Crashes;

namespace PelviRen.Seguranca
{
  public class RegistroAparelho : IRegistroAparelho
  {

    #region Constructor  
    private readonly IConexaoHttpForLegacy _conexaoHttp;
    private readonly IDadosSeguranca _dadosSeguranca;
    private readonly ITelemetria _telemetria;
    private readonly IEventAggregator _eventAggregator;
    public RegistroAparelho(IDadosSeguranca dadosSeguranca, IConexaoHttpForLegacy conexaoHttp, ITelemetria telemetria, IEventAggregator eventAggregator)
    {
      _dadosSeguranca = dadosSeguranca;
      _conexaoHttp = conexaoHttp;
      _telemetria = telemetria;
      _eventAggregator = eventAggregator;
    }
    #endregion
    /// <summary>
    /// Returns true only after AtivarAparelhoAsync has saved a certificate for this cpf; a null or
    /// empty value counts as unregistered.
    /// </summary>
    public async Task<Boolean> AparelhoPossuiRegistroAsync(string cpf)
    {
      var certificadoCliente = await _dadosSeguranca.ObterCertificadoClienteAsync(cpf);

      return !String.IsNullOrEmpty(certificadoCliente);

    }

    public async Task<CryptoKeyRequestResponse> RegistrarAparelhoAsync(string cpf, string senha)
    {

      // Any exception from id generation, key generation or the post becomes a failed response, so
      // callers check SucessoChamadaHTTP instead of catching.
      try
      {

        var idUnicoAppNoDispositivo = await GerarIdUnicoAppNoDispositivoAsync(cpf);

        var csrFormatoPEM = GerarCSRFormatoPEM(idUnicoAppNoDispositivo);

        _eventAggregator.GetEvent<AtualizaTextoRegistroEmAndamentoEvent>().Publish("Realizando registro do aparelho com o DrataDex, finalizando...");

        var response = await ChamaApiCryptoKeyRequest(cpf, senha, idUnicoAppNoDispositivo, csrFormatoPEM);

        return response;

      }
      catch (System.Exception responseEx)
      {
        // The error text chains the message, the inner message and the stack trace, adding each
        // part only when it is present.
        var descricaoException = "Erro em RegistrarAparelhoAsync : " + responseEx.Message;
        descricaoException += responseEx.InnerException != null
            ? "  InnerException : " + responseEx.InnerException.Message : string.Empty;
        descricaoException += responseEx.StackTrace != null
            ? "  StackTrace : " + responseEx.StackTrace : string.Empty;
        var response = new CryptoKeyRequestResponse()
        {
          SucessoChamadaHTTP = false,
          DescricaoErroChamadaHTTP = descricaoException
        };

        return response;
      }
    }

    public async Task<CryptoKeyConfirmationResponse> AtivarAparelhoAsync(string cpf, string senha, string codigoAtivacao)
    {
      // Reads the id that RegistrarAparelhoAsync saved; unlike registration, exceptions here are
      // not caught and reach the caller.
      var idUnicoAppNoDispositivo = await _dadosSeguranca.ObterIdUnicoAppNoDispositivoAsync(cpf);

      var response = await ChamaApiCryptoKeyConfirmation(cpf, senha, idUnicoAppNoDispositivo, codigoAtivacao);

      // BizSts is read only after a successful HTTP call; on HTTP failure the response built below
      // has no BizSts.
      if (response.SucessoChamadaHTTP && response.BizSts.CodigoRetorno.Equals(BizSts.PROCESSAMENTO_OK))
      {
        // The certificate is stored only when the call succeeds with PROCESSAMENTO_OK, so a failed
        // activation stores nothing.
        await _dadosSeguranca.SalvarCertificadoClienteAsync(cpf, response.CryptoKeyConfirmationResponseDadosCertificado.Certificado);
      }

      return response;
    }

    private async Task<CryptoKeyRequestResponse> ChamaApiCryptoKeyRequest(string cpf, string senha, string idUnicoAppNoDispositivo, string csrFormatoPEM)
    {

      var cryptoKeyRequestRequest = new CryptoKeyRequestRequest()
      {

        CryptoKeyRequestRequestDadosUsuario = new CryptoKeyRequestRequestDadosUsuario
        {
          Cpf = cpf,
          Senha = senha
        },
        CryptoKeyRequestRequestDadosParametrosGeracaoCertificado = new CryptoKeyRequestRequestDadosParametrosGeracaoCertificado()
        {
          IdUnicoAppNoDispositivo = idUnicoAppNoDispositivo,
          CSRFormatoPEM = csrFormatoPEM
        }
      };

      var response = await _conexaoHttp.PostAsync<CryptoKeyRequestResponse>(AppSettings.ENDPOINT_CryptoKeyRequest, cryptoKeyRequestRequest);

      // Success is read from the connection object after the call, not from the body; on failure
      // the deserialized result is dropped and a new one carries the connection's error message.
      if (!_conexaoHttp.SucessoChamadaHTTP)
      {
        return new CryptoKeyRequestResponse()
        {
          SucessoChamadaHTTP = false,
          DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
        };
      }
      // The flag is set here so that callers can branch on it alone.
      response.SucessoChamadaHTTP = true;

      return response;

    }

    private async Task<CryptoKeyConfirmationResponse> ChamaApiCryptoKeyConfirmation(string cpf, string senha, string idUnicoAppNoDispositivo, string codigoAtivacao)
    {

      var cryptoKeyConfirmationRequest = new CryptoKeyConfirmationRequest()
      {
        CryptoKeyConfirmationRequestDadosUsuario = new CryptoKeyConfirmationRequestDadosUsuario
        {
          Cpf = cpf,
          Senha = senha
        },
        CryptoKeyConfirmationRequestDadosParametrosAtivacao = new CryptoKeyConfirmationRequestDadosParametrosAtivacao()
        {
          IdUnicoAppNoDispositivo = idUnicoAppNoDispositivo,
          CodigoAtivacao = codigoAtivacao
        }
      };

      var response = await _conexaoHttp.PostAsync<CryptoKeyConfirmationResponse>(AppSettings.ENDPOINT_CryptoKeyConfirmation, cryptoKeyConfirmationRequest);

      // Follows the same pattern as ChamaApiCryptoKeyRequest, where the connection's flag decides
      // between the body and a new error response.
      if (!_conexaoHttp.SucessoChamadaHTTP)
      {
        return new CryptoKeyConfirmationResponse()
        {
          SucessoChamadaHTTP = false,
          DescricaoErroChamadaHTTP = _conexaoHttp.MensagemErroChamadaHttp
        };
      }

      response.SucessoChamadaHTTP = true;

      return response;
    }


    private async Task<string> GerarIdUnicoAppNoDispositivoAsync(string cpf)
    {

      // The id comes from the platform's ISeguranca implementation, which the Xamarin.Forms
      // DependencyService resolves as a global instance.
      var SegurancaNativa = DependencyService.Get<ISeguranca>(DependencyFetchTarget.GlobalInstance);

      var id = SegurancaNativa.GerarIdUnico(cpf);

      // The id is saved under the cpf before the CSR is sent, because AtivarAparelhoAsync later
      // reads it from the store rather than taking it as a parameter.
      await _dadosSeguranca.SalvarIdUnicoAppNoDispositivoAsync(cpf, id);

      return id;
    }

    private string GerarCSRFormatoPEM(string idUnicoAppNoDispositivo)
    {
      var keyPair = GerarParChaves();

      // The device id becomes the subject's CN, which ties the requested certificate to this app
      // installation; the other attributes are fixed.
      var subjectName = new X509Name($"CN={idUnicoAppNoDispositivo},O=STN,OU=DrataDexApp,L=Brasilia,ST=DF,C=BR");

      // The request is signed with the new private key using SHA-256 with RSA, which proves
      // possession of the key; null is passed for extra attributes.
      var csr = new Pkcs10CertificationRequest(
                          new Asn1SignatureFactory(
                                 Org.BouncyCastle.Asn1.Pkcs.PkcsObjectIdentifiers.Sha256WithRsaEncryption.Id,
                                keyPair.Private), subjectName, keyPair.Public, null);

      var csrBase64Encoded = Convert.ToBase64String(csr.GetEncoded());

      // The DER bytes are Base64-encoded and wrapped in the PEM certificate request header and
      // footer, separated by newlines.
      var csrPEM = "-----BEGIN CERTIFICATE REQUEST-----\n" + csrBase64Encoded + "\n-----END CERTIFICATE REQUEST-----";

      return csrPEM;
    }
    private AsymmetricCipherKeyPair GerarParChaves()
    {
      var rsaKeyPairGenerator = new RsaKeyPairGenerator();

      // Uses a public exponent of 65537, a 2048-bit modulus and a prime-test certainty of 128,
      // with randomness from SecureRandom.
      var rsaKeyPairGenerationParams = new RsaKeyGenerationParameters(
                                          BigInteger.ValueOf(65537), new SecureRandom(),
                                      2048,128);
      rsaKeyPairGenerator.Init(rsaKeyPairGenerationParams);

      return rsaKeyPairGenerator.GenerateKeyPair();
    }
  }
}

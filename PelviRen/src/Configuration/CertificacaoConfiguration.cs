using PelviRen.Enums;

namespace PelviRen.Configuration
{
    /// <summary>
    /// Ambiente de certificação: os mesmos servidores (api-cert, gov.br staging) e credenciais da
    /// homologação.
    /// </summary>
    public class CertificacaoConfiguration : HomologacaoConfiguration, IAmbienteConfiguration
    {
        public new bool ServiceLocator(EnumAmbiente ambiente)
        {
            return EnumAmbiente.CERTIFICACAO == ambiente;
        }
    }
}

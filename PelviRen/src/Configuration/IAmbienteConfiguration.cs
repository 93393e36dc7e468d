/*
 * Supplies the settings for the environment chosen through ServiceLocator: base URL, gov.br
 * credentials and addresses, encryption key and vector, client IDs and secrets for each platform,
 * public keys, and an SSL-bypass flag.
 */
using PelviRen.Enums;

namespace PelviRen.Configuration
{
    public interface IAmbienteConfiguration
    {
        bool ServiceLocator(EnumAmbiente ambiente);

        string[] GetPublicKeys();

        string GetUrlBase();

        string GetClientIdGovBr();

        string GetSecretGovBr();

        string GetVetorCriptografia();

        string GetChaveCriptografia();

        string GetClientIdForAndroid();

        string GetClientIdForIOS();

        string GetClientSecretForAndroid();

        string GetClientSecretForIOS();

        bool BypassSslCertificate();

        string GetSegurancaBaseAdressGovBr();

        string GetInfoBaseAdressGovBr();
    }
}

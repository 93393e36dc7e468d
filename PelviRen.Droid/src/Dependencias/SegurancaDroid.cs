/*
 * Builds identifiers from the given cpf and a random UUID joined by "@". It also registers a
 * process-wide certificate check for .NET web requests.
 */
using System.Linq;
using Java.Util;

namespace PelviRen.Droid.Dependencias
{
    public class SegurancaDroid : PelviRen.Dependencias.ISeguranca
    {
        public string GerarIdUnico(string cpf)
        {
            return cpf + "@" + UUID.RandomUUID().ToString();
        }

        public void RealizarPinagemCertificadoServidor()
        {
            try
            {
                // Each call adds another handler. A server is accepted only if a certificate is
                // present and its public key string, uppercased, equals one of the uppercased
                // backend keys from AppSettings.
                System.Net.ServicePointManager.ServerCertificateValidationCallback += (sender, certificadoServidor, cadeia, sslerror) =>
                {
                    if (certificadoServidor == null)
                    {
                        return false;
                    }
                    var chavesPublicas = AppSettings.ObtemChavesPublicasBackend().Select(k => k.ToUpper()).ToList();
                    return chavesPublicas.Contains(certificadoServidor.GetPublicKeyString().ToUpper());
                };
            }
            catch (System.Exception ex)
            {
            }
        }
    }
}

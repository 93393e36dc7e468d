/*
 * Generates a unique id from a CPF and runs server certificate pinning.
 */
namespace PelviRen.Dependencias
{
    public interface ISeguranca
    {
        string GerarIdUnico(string cpf);

        void RealizarPinagemCertificadoServidor();
    }
}

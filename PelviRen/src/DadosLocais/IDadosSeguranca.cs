using System.Threading.Tasks;

namespace PelviRen.DadosLocais
{
    /// <summary>
    /// Per-user security storage, keyed by CPF so several users on one device keep separate
    /// secrets.
    /// </summary>
    public interface IDadosSeguranca
    {
        /// <summary>
        /// Obtem a senha criptografada do usuario informado
        /// </summary>
        /// <param name="cpf"></param>
        /// <returns></returns>
        Task<string> ObterSenhaUsuarioAsync(string cpf);

        /// <summary>
        /// Salva a senha criptografada do usuario informado
        /// </summary>
        /// <param name="cpf"></param>
        /// <param name="senha"></param>
        /// <returns></returns>
        Task SalvarSenhaUsuarioAsync(string cpf, string senha);

        /// <summary>
        /// Limpa a senha criptografada do usuario informado
        /// </summary>
        /// <param name="cpf"></param>
        /// <returns></returns>
        Task LimparSenhaUsuarioAsync(string cpf);

        /// <summary>
        /// Obtem o ID unico do app no dispositivo para o usuario informado
        /// </summary>
        /// <param name="cpf"></param>
        /// <returns></returns>
        Task<string> ObterIdUnicoAppNoDispositivoAsync(string cpf);

        /// <summary>
        /// Salva o ID unico do app no dispositivo para o usuario informado
        /// </summary>
        /// <param name="cpf"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        Task SalvarIdUnicoAppNoDispositivoAsync(string cpf, string id);

        /// <summary>
        /// Obtem a propriedade cert depois que logagem
        /// </summary>
        /// <param name="cpf"></param>
        /// <returns></returns>
        Task<string> ObterCertificadoClienteAsync(string cpf);

        /// <summary>
        /// Salva a propriedade cert depois que logagem
        /// </summary>
        /// <param name="cpf"></param>
        /// <param name="cert"></param>
        /// <returns></returns>
        Task SalvarCertificadoClienteAsync(string cpf, string cert);

        /// <summary>
        /// Apaga TODOS os dados de seguranca do usuario informado
        /// </summary>
        /// <param name="cpf"></param>
        /// <returns></returns>
        Task ResetarDadosSeguranca(string cpf);
    }
}

namespace PelviRen.DadosLocais
{
    /// <summary>
    /// Interface para manipulacao de arquivo de configuração usando 
    /// Xamarin.Essentails.Preferences e/ou SecureStorage
    /// </summary>
    public interface ISettings
    {
        /// <summary>
        /// Adiciona um novo valor para a chave informada (automatica ou permanente). Atualiza o valor para a chave se ela ja existe
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        bool AddOrUpdateValue<T>(string key, T value);

        /// <summary>
        /// Obtem o valor mapeado para a chave informada (automatica ou permanente). Retorna o default senão for encontrado
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        T GetValueOrDefault<T>(string key, T defaultValue = default(T));

        /// <summary>
        /// Verifica se existe o valor mapeado para a chave informada (automatica ou permanente)
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        bool Contains(string key);

        /// <summary>
        /// Exclui o valor mapeado para a chave informada (automatica ou permanente)
        /// </summary>
        /// <param name="key"></param>
        void Remove(string key);

        /// <summary>
        /// Limpa TODOS os valores (nao automaticos) do aplicativo
        /// </summary>
        void Clear();
    }
}

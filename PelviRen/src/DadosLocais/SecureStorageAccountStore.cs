using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Auth;
using Xamarin.Essentials;

namespace PelviRen.DadosLocais
{
    /// <summary>
    /// Contas do Xamarin.Auth guardadas no SecureStorage: as contas de um serviço ficam numa lista
    /// JSON sob o id do serviço, uma por Username.
    /// </summary>
    public static class SecureStorageAccountStore
    {
        /// <summary>
        /// Never null; an empty list when nothing is stored for the service.
        /// </summary>
        public static async Task<List<Account>> FindAccountsForServiceAsync(string serviceId)
        {
            var json = await SecureStorage.GetAsync(serviceId);

            return string.IsNullOrEmpty(json)
                ? new List<Account>()
                : JsonConvert.DeserializeObject<List<Account>>(json) ?? new List<Account>();
        }

        /// <summary>
        /// Replaces the stored account with the same Username, or adds it.
        /// </summary>
        public static async Task SaveAsync(Account account, string serviceId)
        {
            var accounts = await FindAccountsForServiceAsync(serviceId);
            accounts.RemoveAll(a => a.Username == account.Username);
            accounts.Add(account);

            await SecureStorage.SetAsync(serviceId, JsonConvert.SerializeObject(accounts));
        }

        /// <summary>
        /// Copies the old store's accounts in. The migration runs again after each app update and
        /// the old store is not emptied, so an account already in secure storage is kept as it is.
        /// </summary>
        public static async Task MigrateAllAccountsAsync(string serviceId, IEnumerable<Account> accountsToMigrate)
        {
            var accounts = await FindAccountsForServiceAsync(serviceId);
            accounts.AddRange(accountsToMigrate.Where(antiga => accounts.All(a => a.Username != antiga.Username)).ToList());

            await SecureStorage.SetAsync(serviceId, JsonConvert.SerializeObject(accounts));
        }
    }
}

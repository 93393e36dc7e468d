// Stand-in for SecureStorageAccountStore, the helper that moves Xamarin.Auth accounts into
// Xamarin.Essentials SecureStorage. DadosSeguranca.cs reaches it through `using Xamarin.Auth` and the
// first commit has no source for it, so it is written here from those calls: the accounts of a
// service are kept as one JSON list in SecureStorage under the service ID, one account per Username.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Xamarin.Auth
{
    public static class SecureStorageAccountStore
    {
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

        public static async Task MigrateAllAccountsAsync(string serviceId, IEnumerable<Account> accounts)
        {
            foreach (var account in accounts.ToList())
            {
                await SaveAsync(account, serviceId);
            }
        }
    }
}

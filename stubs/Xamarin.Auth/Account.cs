// Stand-in for Xamarin.Auth (Account, AccountStore), written from its caller
// src/DadosLocais/DadosSeguranca.cs: an Account is a Username with string properties; the old
// AccountStore of this phone holds no accounts, so there is nothing to migrate from it.
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Auth
{
    public class Account
    {
        public string Username { get; set; }

        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }

    public abstract class AccountStore
    {
        public static AccountStore Create()
        {
            return new AccountStoreVazio();
        }

        public abstract IEnumerable<Account> FindAccountsForService(string serviceId);

        private class AccountStoreVazio : AccountStore
        {
            public override IEnumerable<Account> FindAccountsForService(string serviceId)
            {
                return Enumerable.Empty<Account>();
            }
        }
    }
}

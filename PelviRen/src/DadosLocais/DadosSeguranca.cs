/*
 * Keeps per-CPF secrets (the user password, a device-unique app id and a client certificate) as
 * properties of a Xamarin.Auth Account stored under one service name in SecureStorageAccountStore.
 * Every public method first resolves the account through ObtemAccountCpfAsync, which creates and
 * saves an empty one when none matches. It then reads, upserts or removes a single property and
 * saves the whole account back. MigraStorageParaNovoFormato is a separate static step that moves
 * accounts from the older AccountStore into the secure store.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Auth;

namespace PelviRen.DadosLocais
{
    public class DadosSeguranca : IDadosSeguranca
    {
        /// <summary>
        /// Service name shared by every account this class reads or writes; each CPF is one account
        /// under it, told apart by Username.
        /// </summary>
        private const string ID = "AccountStoreTD";
        private const string propIdUnicoAppNoDispositivo = "idUnicoAppNoDispositivo";
        private const string propSenhaUsuario = "senhaUsuario";
        private const string propCertificadoCliente = "certificadoCliente";

        /// <summary>
        /// Username is compared exactly against the cpf string, so the same CPF with and without
        /// formatting gives two separate accounts. When nothing matches, a new account with no
        /// properties is saved at once, so even the read methods leave a stored account behind.
        /// </summary>
        private async Task<Account> ObtemAccountCpfAsync(string cpf)
        {
            var accounts = await SecureStorageAccountStore.FindAccountsForServiceAsync(ID);
            var accountCpf = accounts.FirstOrDefault(a => a.Username == cpf);

            if (accountCpf == null)
            {
                accountCpf = new Account { Username = cpf };
                await SecureStorageAccountStore.SaveAsync(accountCpf, ID);
            }

            return accountCpf;
        }

        /// <summary>
        /// Blanks the password by storing an empty string rather than deleting the property, unlike
        /// RemoverSenhaUsuarioAsync; ObterSenhaUsuarioAsync returns an empty string in both cases.
        /// </summary>
        public async Task LimparSenhaUsuarioAsync(string cpf)
        {
            await SalvarSenhaUsuarioAsync(cpf, string.Empty);
        }

        /// <summary>
        /// Static, so it can run before any instance exists. Accounts from the old AccountStore are
        /// migrated only when at least one is found; any exception from reading or migrating is
        /// caught and discarded, so the caller continues either way.
        /// </summary>
        public static async Task MigraStorageParaNovoFormato()
        {
            try
            {
                var storageAntigoAccounts = AccountStore.Create().FindAccountsForService(ID);

                if (storageAntigoAccounts != null && storageAntigoAccounts.Any())
                {
                    await SecureStorageAccountStore.MigrateAllAccountsAsync(ID, storageAntigoAccounts);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns an empty string, not null, when the property is absent, whereas the id and
        /// certificate getters return null.
        /// </summary>
        public async Task<string> ObterSenhaUsuarioAsync(string cpf)
        {
            var account = await ObtemAccountCpfAsync(cpf);

            if (account != null && account.Properties != null && account.Properties.ContainsKey(propSenhaUsuario))
            {
                return account.Properties[propSenhaUsuario];
            }
            else
            {
                return string.Empty;
            }
        }

        public async Task SalvarSenhaUsuarioAsync(string cpf, string senha)
        {
            // Only the password setter checks cpf; a null, empty or whitespace value returns
            // before any account is looked up or created.
            if (string.IsNullOrWhiteSpace(cpf))
            {
                return;
            }

            var account = await ObtemAccountCpfAsync(cpf);

            // Upsert: the indexer replaces an existing value and Add inserts a new key; the whole
            // account, with its other properties, is then saved.
            if (account != null && account.Properties != null && account.Properties.ContainsKey(propSenhaUsuario))
            {
                account.Properties[propSenhaUsuario] = senha;
            }
            else
            {
                account.Properties.Add(propSenhaUsuario, senha);
            }

            await SecureStorageAccountStore.SaveAsync(account, ID);
        }

        public async Task<string> ObterIdUnicoAppNoDispositivoAsync(string cpf)
        {
            var account = await ObtemAccountCpfAsync(cpf);

            if (account != null && account.Properties != null && account.Properties.ContainsKey(propIdUnicoAppNoDispositivo))
            {
                return account.Properties[propIdUnicoAppNoDispositivo];
            }
            else
            {
                return null;
            }
        }

        public async Task SalvarIdUnicoAppNoDispositivoAsync(string cpf, string id)
        {
            var account = await ObtemAccountCpfAsync(cpf);

            if (account != null && account.Properties != null && account.Properties.ContainsKey(propIdUnicoAppNoDispositivo))
            {
                account.Properties[propIdUnicoAppNoDispositivo] = id;
            }
            else
            {
                account.Properties.Add(propIdUnicoAppNoDispositivo, id);
            }

            await SecureStorageAccountStore.SaveAsync(account, ID);
        }

        public async Task<string> ObterCertificadoClienteAsync(string cpf)
        {
            var account = await ObtemAccountCpfAsync(cpf);

            if (account != null && account.Properties != null && account.Properties.ContainsKey(propCertificadoCliente))
            {
                return account.Properties[propCertificadoCliente];
            }
            else
            {
                return null;
            }
        }

        public async Task SalvarCertificadoClienteAsync(string cpf, string cert)
        {
            var account = await ObtemAccountCpfAsync(cpf);

            if (account != null && account.Properties != null && account.Properties.ContainsKey(propCertificadoCliente))
            {
                account.Properties[propCertificadoCliente] = cert;
            }
            else
            {
                account.Properties.Add(propCertificadoCliente, cert);
            }

            await SecureStorageAccountStore.SaveAsync(account, ID);
        }

        public async Task RemoverSenhaUsuarioAsync(string cpf)
        {
            var account = await ObtemAccountCpfAsync(cpf);

            // The null-conditional chain yields null for a missing account or property map, so
            // this guard also returns early in those cases, and nothing is saved.
            if (account?.Properties?.ContainsKey(propSenhaUsuario) != true)
            {
                return;
            }

            account.Properties.Remove(propSenhaUsuario);
            await SaveChanges(account);
        }

        public async Task RemoverCertificadoClientAsync(string cpf)
        {
            var account = await ObtemAccountCpfAsync(cpf);

            if (account?.Properties == null || !account.Properties.ContainsKey(propCertificadoCliente))
            {
                return;
            }

            account.Properties.Remove(propCertificadoCliente);
            await SaveChanges(account);
        }

        public async Task RemoverIdUnicoAppNoDispositivoAsync(string cpf)
        {
            var account = await ObtemAccountCpfAsync(cpf);

            if (account?.Properties == null || !account.Properties.ContainsKey(propIdUnicoAppNoDispositivo))
            {
                return;
            }

            account.Properties.Remove(propIdUnicoAppNoDispositivo);
            await SaveChanges(account);
        }

        /// <summary>
        /// Each step looks the account up again and saves on its own, so up to three saves happen.
        /// The account itself stays stored; only its three properties go.
        /// </summary>
        public async Task ResetarDadosSeguranca(string cpf)
        {
            await RemoverCertificadoClientAsync(cpf);
            await RemoverIdUnicoAppNoDispositivoAsync(cpf);
            await RemoverSenhaUsuarioAsync(cpf);
        }

        /// <summary>
        /// Shared by the Remover methods; a null account skips the save.
        /// </summary>
        private async Task SaveChanges(Account account)
        {
            if (account is null)
            {
                return;
            }

            await SecureStorageAccountStore.SaveAsync(account, ID);
        }
    }
}

// Stand-in for Xamarin.Essentials Preferences and SecureStorage, written from the app's callers
// (DadosSettings through its settings wrapper, DadosSeguranca through SecureStorageAccountStore).
// Both keep their keys in a JSON file of the phone's data folder:
//   $PELVIREN_DADOS (when set, e.g. a test's own folder), else <LocalApplicationData>/PelviRen,
// files preferencias.json and armazenamento-seguro.json. Each call reads and writes the file, so a
// change of PELVIREN_DADOS takes effect at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    internal static class ArquivoDados
    {
        private static readonly object trava = new object();

        internal static string Pasta
        {
            get
            {
                var pasta = Environment.GetEnvironmentVariable("PELVIREN_DADOS");
                return string.IsNullOrEmpty(pasta)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PelviRen")
                    : pasta;
            }
        }

        /// <summary>
        /// Reads the file's keys, lets the action change them and writes them back when it says so.
        /// </summary>
        internal static T Usa<T>(string arquivo, Func<Dictionary<string, string>, (T resultado, bool alterou)> acao)
        {
            lock (trava)
            {
                var caminho = Path.Combine(Pasta, arquivo);
                var valores = File.Exists(caminho)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(caminho)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();

                var (resultado, alterou) = acao(valores);
                if (alterou)
                {
                    Directory.CreateDirectory(Pasta);
                    File.WriteAllText(caminho, JsonConvert.SerializeObject(valores, Formatting.Indented));
                }
                return resultado;
            }
        }

        internal static string Le(string arquivo, string chave) =>
            Usa(arquivo, v => (v.TryGetValue(chave, out var valor) ? valor : null, false));

        internal static bool Contem(string arquivo, string chave) =>
            Usa(arquivo, v => (v.ContainsKey(chave), false));

        /// <summary>
        /// A null value removes the key.
        /// </summary>
        internal static void Grava(string arquivo, string chave, string valor) =>
            Usa(arquivo, v =>
            {
                if (valor == null) return (true, v.Remove(chave));
                v[chave] = valor;
                return (true, true);
            });

        internal static bool Remove(string arquivo, string chave) =>
            Usa(arquivo, v => { var removeu = v.Remove(chave); return (removeu, removeu); });

        internal static void Limpa(string arquivo) =>
            Usa(arquivo, v => { v.Clear(); return (true, true); });
    }

    public static class Preferences
    {
        private const string Arquivo = "preferencias.json";

        public static bool ContainsKey(string key) => ArquivoDados.Contem(Arquivo, key);

        public static void Remove(string key) => ArquivoDados.Remove(Arquivo, key);

        public static void Clear() => ArquivoDados.Limpa(Arquivo);

        public static string Get(string key, string defaultValue) => ArquivoDados.Le(Arquivo, key) ?? defaultValue;

        public static bool Get(string key, bool defaultValue) =>
            bool.TryParse(ArquivoDados.Le(Arquivo, key), out var valor) ? valor : defaultValue;

        public static DateTime Get(string key, DateTime defaultValue) =>
            DateTime.TryParse(ArquivoDados.Le(Arquivo, key), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var valor) ? valor : defaultValue;

        /// <summary>
        /// Setting null removes the key.
        /// </summary>
        public static void Set(string key, string value) => ArquivoDados.Grava(Arquivo, key, value);

        public static void Set(string key, bool value) => ArquivoDados.Grava(Arquivo, key, value.ToString());

        public static void Set(string key, DateTime value) => ArquivoDados.Grava(Arquivo, key, value.ToString("o", CultureInfo.InvariantCulture));
    }

    public static class SecureStorage
    {
        private const string Arquivo = "armazenamento-seguro.json";

        /// <summary>
        /// Null when the key is not stored.
        /// </summary>
        public static Task<string> GetAsync(string key) => Task.FromResult(ArquivoDados.Le(Arquivo, key));

        public static Task SetAsync(string key, string value)
        {
            ArquivoDados.Grava(Arquivo, key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => ArquivoDados.Remove(Arquivo, key);

        public static void RemoveAll() => ArquivoDados.Limpa(Arquivo);
    }
}

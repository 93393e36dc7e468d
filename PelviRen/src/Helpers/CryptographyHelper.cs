namespace PelviRen.Helpers
{
    using Newtonsoft.Json;

    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Web;

    /// <summary>
    /// AES with a caller-supplied key and vector. Output is Base64 and then URL-encoded, and
    /// Decrypt expects exactly that form.
    /// </summary>
    public static class CryptographyHelper
    {
        /// <summary>
        /// Converte uma sequência de bytes separados por hífen em texto
        /// </summary>
        /// <param name="key">Bytes separados por hífen</param>
        /// <returns>Valor armazenado convertido</returns>
        public static string ReadCryptoInfoFromEnvironment(string key)
        {
            var rgbyte = key.Split('-').Select(item => Convert.ToByte(item)).ToArray();
            return Encoding.UTF8.GetString(rgbyte);
        }

        /// <summary>
        /// Valida chave e vetor de inicialização
        /// </summary>
        /// <param name="key">Chave</param>
        /// <param name="vector">Vetor de inicialização</param>
        private static void ValidateKeyAndVector(byte[] key, byte[] vector)
        {
            if (key == null || key.Length == 0) throw new ArgumentNullException(nameof(key), "Chave não pode ser nula ou vazia");
            if (vector == null || vector.Length == 0) throw new ArgumentNullException(nameof(vector), "Vetor de inicialização não pode ser nulo ou vazio");
        }

        /// <summary>
        /// Cria um <see cref="ICryptoTransform"/> para decodificar um texto
        /// </summary>
        /// <param name="key">Chave</param>
        /// <param name="vector">Vetor de inicialização</param>
        /// <returns>Objeto de descriptografia</returns>
        private static ICryptoTransform CreateDecryptor(byte[] key, byte[] vector)
        {
            using var algorithm = Aes.Create();

            algorithm.Key = key;
            algorithm.IV = vector;

            return algorithm.CreateDecryptor(algorithm.Key, algorithm.IV);
        }

        /// <summary>
        /// Cria um <see cref="ICryptoTransform"/> para criptografar um texto
        /// </summary>
        /// <param name="key">Chave</param>
        /// <param name="vector">Vetor de inicialização</param>
        /// <returns>Objeto de criptografia</returns>
        private static ICryptoTransform CreateEncryptor(byte[] key, byte[] vector)
        {
            using var algorithm = Aes.Create();
            algorithm.Key = key;
            algorithm.IV = vector;

            return algorithm.CreateEncryptor(algorithm.Key, algorithm.IV);
        }

        /// <summary>
        /// Criptografa o objeto
        /// </summary>
        /// <param name="source">Objeto com a informação que será criptografada</param>
        /// <param name="key">Chave</param>
        /// <param name="vector">Vetor de inicialização</param>
        /// <returns>Retorna uma <see cref="string"/> criptografada</returns>
        public static string Encrypt(object source, byte[] key, byte[] vector)
        {
            if (source is null) return null;

            // Strings are encrypted as they are. Any other object is serialized to JSON first.
            var objetoJson = (source is string) ? source.ToString() : JsonConvert.SerializeObject(source);
            if (string.IsNullOrEmpty(objetoJson)) return null;

            ValidateKeyAndVector(key, vector);

            byte[] encrypted;
            using (var encryptor = CreateEncryptor(key, vector))
            {
                using var memoryStream = new MemoryStream();
                using var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
                // Disposing the writer flushes it and closes the CryptoStream, which writes the
                // final padded block. ToArray must come after this.
                using (var streamWriter = new StreamWriter(cryptoStream))
                    streamWriter.Write(objetoJson);
                encrypted = memoryStream.ToArray();
            }

            // Base64 inserts line breaks every 76 characters. UrlEncode then escapes those breaks
            // and the +, / and = signs.
            return HttpUtility.UrlEncode(Convert.ToBase64String(encrypted, Base64FormattingOptions.InsertLineBreaks));
        }

        /// <summary>
        /// Criptografa o objeto
        /// </summary>
        /// <param name="source">Objeto com a informação que será criptografada</param>
        /// <returns>Retorna uma <see cref="string"/> criptografada</returns>
        public static string Encrypt(object source)
        {
            // Key and vector are the UTF-8 bytes of the text read. Their lengths must suit AES:
            // 16, 24 or 32 bytes for the key, 16 for the vector.
            var key = ReadCryptoInfoFromEnvironment("CRYPTO_KEY");
            var vecto = ReadCryptoInfoFromEnvironment("CRYPTO_VECTOR");

            return Encrypt(source, Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(vecto));
        }

        /// <summary>
        /// Descriptografa o texto
        /// </summary>
        /// <param name="source">Dados que serão descriptografados</param>
        /// <param name="key">Chave</param>
        /// <param name="vector">Vetor de inicialização</param>
        /// <returns>Retorna o texto em claro</returns>
        public static string Decrypt(string source, byte[] key, byte[] vector)
        {
            if (string.IsNullOrEmpty(source)) return null;

            ValidateKeyAndVector(key, vector);

            // Source must be the URL-encoded form from Encrypt, because UrlDecode turns a raw +
            // into a space. FromBase64String ignores the line breaks.
            var cipherBytes = Convert.FromBase64String(HttpUtility.UrlDecode(source));
            var decryptor = CreateDecryptor(key, vector);

            using var memoryStream = new MemoryStream(cipherBytes);
            using var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            using var streamReader = new StreamReader(cryptoStream);
            return streamReader.ReadToEnd();
        }

        /// <summary>
        /// Descriptografa o texto
        /// </summary>
        /// <typeparam name="T">Tipo para conversão</typeparam>
        /// <param name="source">Dados que serão descriptografados</param>
        /// <param name="key">Chave</param>
        /// <param name="vector">Vetor de inicialização</param>
        /// <returns><see cref="T">Retorna objeto <see cref="T"/></returns>
        public static T Decrypt<T>(string source, byte[] key, byte[] vector, IFormatProvider provider = null)
        {
            var objetoJson = Decrypt(source, key, vector);
            if (string.IsNullOrEmpty(objetoJson)) return default;

            // Value types are converted from the text with Convert.ChangeType. The provider sets
            // the number format, and null means the invariant culture.
            if (typeof(T).IsValueType) return (T)Convert.ChangeType(objetoJson, typeof(T), provider ?? CultureInfo.InvariantCulture);

            return JsonConvert.DeserializeObject<T>(objetoJson);
        }

        /// <summary>
        /// Descriptografa o texto
        /// </summary>
        /// <param name="source">Dados que serão descriptografados</param>
        /// <returns>Retorna o texto em claro</returns>
        public static string Decrypt(string source)
        {
            var key = ReadCryptoInfoFromEnvironment("CRYPTO_KEY");
            var vecto = ReadCryptoInfoFromEnvironment("CRYPTO_VECTOR");

            return Decrypt(source, Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(vecto));
        }

        /// <summary>
        /// Descriptografa o texto
        /// </summary>
        /// <typeparam name="T">Tipo para conversão</typeparam>
        /// <param name="source">Dados que serão descriptografados</param>
        /// <returns><see cref="T">Retorna objeto <see cref="T"/></returns>
        public static T Decrypt<T>(string source, IFormatProvider provider = null)
        {
            // A null or empty source and a null or empty plain text both give default(T).
            if (string.IsNullOrEmpty(source)) return default;

            var objetoJson = Decrypt(source);
            if (string.IsNullOrEmpty(objetoJson)) return default;

            if (typeof(T).IsValueType) return (T)Convert.ChangeType(objetoJson, typeof(T), provider ?? CultureInfo.InvariantCulture);

            return JsonConvert.DeserializeObject<T>(objetoJson);
        }
    }
}

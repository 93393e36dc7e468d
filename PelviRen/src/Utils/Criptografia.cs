/*
 * AES helpers that turn any object into URL-encoded Base64 ciphertext and back. The default key
 * and IV are read once from AppSettings as UTF-8 bytes, and other overloads take an explicit key
 * and IV. Before encryption, strings are used as they are and other objects are serialized to JSON
 * with Newtonsoft. The generic decrypt overloads rebuild the value with Convert.ChangeType for
 * value types or JSON deserialization for other types. Decryption only recovers the text when it
 * uses the same key, IV and URL-encoding setting as the encryption.
 */
using System;

using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using System.Globalization;
using System.IO;

namespace PelviRen.Utils
{
    public static class Criptografia
    {
        /// <summary>
        /// Default key and IV for the overloads without explicit parameters. Aes rejects a Key
        /// whose byte length is not 16, 24 or 32, and an IV that is not 16 bytes, when they are
        /// assigned.
        /// </summary>
        private static byte[] Chave;
        private static byte[] Vetor;

        /// <summary>
        /// Construtor para popular as chaves padrão
        /// </summary>
        static Criptografia()
        {
            // Runs once, on first use of the class. If it throws, every later use of the class
            // fails with TypeInitializationException.
            Chave = Encoding.UTF8.GetBytes(AppSettings.ObtemChaveCriptografia());
            Vetor = Encoding.UTF8.GetBytes(AppSettings.ObtemVetorCriptografia());
        }

        /// <summary>
        /// Criptografar texto
        /// </summary>
        /// <param name="source">Objeto a ser criptografado</param>
        /// <returns>String criptografada</returns>
        public static string Criptografar(object source)
        {
            //Serializa o objeto em string, caso não seja string
            string src = source is string ? source.ToString() : JsonConvert.SerializeObject(source);

            byte[] result;

            // Aes.Create defaults to CBC with PKCS7 padding, so the ciphertext is the UTF-8 length
            // rounded up to the next multiple of 16. For example, 5 bytes become 16 and 16 bytes
            // become 32.
            using (var myAes = Aes.Create())
            {
                myAes.Key = Chave;
                myAes.IV = Vetor;

                var encryptor = myAes.CreateEncryptor(myAes.Key, myAes.IV);

                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    {
                        using (var sw = new StreamWriter(cs))
                        {
                            sw.Write(src);
                        }
                        // The StreamWriter is disposed first, which flushes it and closes the
                        // CryptoStream so the final padded block is written. Reading earlier would
                        // lose that block. ToArray still works on a closed MemoryStream.
                        result = ms.ToArray();
                    }
                }
            }

            // InsertLineBreaks adds CRLF every 76 Base64 characters. UrlEncode then escapes those
            // breaks along with '+', '/' and '=', so 16 bytes become 24 Base64 characters ending
            // in "==", which turns into "%3d%3d".
            return System.Web.HttpUtility.UrlEncode(Convert.ToBase64String(result, Base64FormattingOptions.InsertLineBreaks));
        }

        /// <summary>
        /// Criptografar texto
        /// </summary>
        /// <param name="source">Objeto a ser criptografado</param>
        /// <param name="chave">Chave</param>
        /// <param name="vetor">Vetor</param>
        /// <returns>String criptografada</returns>
        public static string Criptografar(object source, byte[] chave, byte[] vetor)
        {
            //Serializa o objeto em string, caso não seja string
            string src = source is string ? source.ToString() : JsonConvert.SerializeObject(source);

            // Same steps as the default-key overload, using the caller's key and IV, which must
            // meet the same AES length rules.
            byte[] result;

            using (var myAes = Aes.Create())
            {
                myAes.Key = chave;
                myAes.IV = vetor;

                var encryptor = myAes.CreateEncryptor(myAes.Key, myAes.IV);

                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    {
                        using (var sw = new StreamWriter(cs))
                        {
                            sw.Write(src);
                        }
                        result = ms.ToArray();
                    }
                }
            }

            return System.Web.HttpUtility.UrlEncode(Convert.ToBase64String(result, Base64FormattingOptions.InsertLineBreaks));
        }

        /// <summary>
        /// Descriptografar texto
        /// </summary>
        /// <param name="source">Texto criptografado</param>
        /// <param name="encoded">Indica se o texto criptografado é urlencoded</param>
        /// <returns>String com o texto descriptografado</returns>
        public static string Descriptografar(string source, bool encoded = true)
        {
            // UrlDecode turns '+' into a space, so raw Base64 must be passed with encoded set to
            // false, or every '+' in it is corrupted.
            if (encoded)
            {
                source = System.Web.HttpUtility.UrlDecode(source);
            }

            // FromBase64String skips the CRLF breaks added during encryption and throws
            // FormatException on text that is not Base64.
            byte[] fullCipher = Convert.FromBase64String(source);

            using (var myAes = Aes.Create())
            {
                myAes.Key = Chave;
                myAes.IV = Vetor;

                var decryptor = myAes.CreateDecryptor(myAes.Key, myAes.IV);

                using (var ms = new MemoryStream(fullCipher))
                {
                    using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                    {
                        using (var sr = new StreamReader(cs))
                        {
                            // The decrypted bytes are decoded back to text by the StreamReader,
                            // which defaults to UTF-8 and so matches the writer used during
                            // encryption.
                            return sr.ReadToEnd();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Descriptografar texto
        /// </summary>
        /// <param name="source">Texto criptografado</param>
        /// <param name="chave">Chave</param>
        /// <param name="vetor">Vetor</param>
        /// <param name="encoded">Indica se o texto criptografado é urlencoded</param>
        /// <returns>String com o texto descriptografado</returns>
        public static string Descriptografar(string source, byte[] chave, byte[] vetor, bool encoded = true)
        {
            // Same decoding steps as the default-key overload, using the caller's key and IV.
            if (encoded)
            {
                source = System.Web.HttpUtility.UrlDecode(source);
            }

            byte[] fullCipher = Convert.FromBase64String(source);

            using (var myAes = Aes.Create())
            {
                myAes.Key = chave;
                myAes.IV = vetor;

                var decryptor = myAes.CreateDecryptor(myAes.Key, myAes.IV);

                using (var ms = new MemoryStream(fullCipher))
                {
                    using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                    {
                        using (var sr = new StreamReader(cs))
                        {
                            return sr.ReadToEnd();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Descriptografar
        /// </summary>
        /// <typeparam name="T">Tipo do objeto a ser retornado</typeparam>
        /// <param name="source">String a ser descriptografada</param>
        /// <param name="chave">Chave</param>
        /// <param name="vetor">Vetor</param>
        /// <param name="provider">Provider</param>
        /// <returns>Object</returns>
        public static T Descriptografar<T>(string source, byte[] chave, byte[] vetor, IFormatProvider provider = null)
        {
            // Empty plaintext yields default(T), for example 0 for int or null for a class.
            string txt = Descriptografar(source, chave, vetor);
            if (string.IsNullOrEmpty(txt))
            {
                return default;
            }
            if (typeof(T).IsValueType)
            {
                // Value types are parsed from the text with InvariantCulture unless a provider is
                // given, so "3.5" becomes 3.5 as a double.
                return (T)Convert.ChangeType(txt, typeof(T), provider ?? CultureInfo.InvariantCulture);
            }
            else
            {
                // All other types are read as JSON produced by the encrypt overloads'
                // serialization.
                return JsonConvert.DeserializeObject<T>(txt);
            }
        }

        /// <summary>
        /// Descriptografar
        /// </summary>
        /// <typeparam name="T">Tipo do objeto a ser retornado</typeparam>
        /// <param name="source">String a ser descriptografada</param>
        /// <param name="provider">Provider</param>
        /// <returns>Object</returns>
        public static T Descriptografar<T>(string source, IFormatProvider provider = null)
        {
            // Same conversion as the explicit-key overload, but with the default key and
            // URL-decoding on.
            string txt = Descriptografar(source);
            if (string.IsNullOrEmpty(txt))
            {
                return default;
            }
            if (typeof(T).IsValueType)
            {
                return (T)Convert.ChangeType(txt, typeof(T), provider ?? CultureInfo.InvariantCulture);
            }
            else
            {
                return JsonConvert.DeserializeObject<T>(txt);
            }
        }
    }
}

using System;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace PelviRen.DadosLocais
{
    /// <summary>
    /// ISettings sobre Xamarin.Essentials.Preferences. Texto, bool e data ficam como os tipos
    /// nativos das preferências; qualquer outro tipo fica como JSON.
    /// </summary>
    public class SettingsWrapper : ISettings
    {
        public bool AddOrUpdateValue<T>(string key, T value)
        {
            switch (value)
            {
                case string texto:
                    Preferences.Set(key, texto);
                    break;
                case bool booleano:
                    Preferences.Set(key, booleano);
                    break;
                case DateTime data:
                    Preferences.Set(key, data);
                    break;
                default:
                    Preferences.Set(key, JsonConvert.SerializeObject(value));
                    break;
            }

            return true;
        }

        /// <summary>
        /// The default is returned for a key never saved; a saved value is read back with the type
        /// asked for.
        /// </summary>
        public T GetValueOrDefault<T>(string key, T defaultValue = default(T))
        {
            if (!Preferences.ContainsKey(key))
            {
                return defaultValue;
            }

            object valor;
            if (typeof(T) == typeof(string))
            {
                valor = Preferences.Get(key, defaultValue as string);
            }
            else if (typeof(T) == typeof(bool))
            {
                valor = Preferences.Get(key, (bool)(object)defaultValue);
            }
            else if (typeof(T) == typeof(DateTime))
            {
                valor = Preferences.Get(key, (DateTime)(object)defaultValue);
            }
            else
            {
                return JsonConvert.DeserializeObject<T>(Preferences.Get(key, string.Empty));
            }

            return (T)valor;
        }

        public bool Contains(string key)
        {
            return Preferences.ContainsKey(key);
        }

        public void Remove(string key)
        {
            Preferences.Remove(key);
        }

        public void Clear()
        {
            Preferences.Clear();
        }
    }
}

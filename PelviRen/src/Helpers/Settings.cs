/*
 * Exposes one string setting stored under a fixed key. Every get or set builds a new
 * SettingsWrapper and goes through the ISettings calls.
 */
#pragma warning disable S1121 // Assignments should not be made from within sub-expressions
namespace PelviRen.Helpers
{
    using DadosLocais;

    using System;

    [Obsolete("Remover pois não possui referencias")]
    public static class Settings
    {
        #region Setting Constants

        private const string SettingsKey = "settings_key";
        /// <summary>
        /// Passed as the fallback when reading, so a read with nothing stored returns this empty
        /// string.
        /// </summary>
        private static readonly string SettingsDefault = string.Empty;

        #endregion

        #region Settings

        /// <summary>
        /// Obtém ou configura a opção genérica
        /// </summary>
        public static string GeneralSettings
        {
            get => AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
            set => AppSettings.AddOrUpdateValue(SettingsKey, value);
        }
        #endregion

        /// <summary>
        /// The wrapper is created again on each access; no instance is kept between calls.
        /// </summary>
        private static ISettings AppSettings => new SettingsWrapper();


    }
}
#pragma warning restore S1121 // Assignments should not be made from within sub-expressions

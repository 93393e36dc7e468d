/*
 * Wraps the cross-platform fingerprint plugin to check whether biometric login can be offered and
 * to run one authentication attempt. It maps the plugin's result onto EnumAutenticacaoBiometria.
 * AutenticarAsync builds the prompt text from the platform and the last user's stored CPF, awaits
 * the plugin, and hands the result to TrataResultado. Unmapped outcomes and thrown exceptions are
 * sent to telemetry. The local settings store supplies both the biometrics switch and the CPF.
 */
using System;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using System.Threading.Tasks;
using PelviRen.Enums;

namespace PelviRen.Servicos
{
    public class Biometria : IBiometria
    {
        private readonly ITelemetria _telemetria;
        private readonly DadosLocais.IDadosSettings _dadosSettings;
        public Biometria(ITelemetria telemetria, DadosLocais.IDadosSettings dadosSettings)
        {
            _telemetria = telemetria;
            _dadosSettings = dadosSettings;
        }

        /// <summary>
        /// Verifica se o aparelho possui biometria
        /// </summary>
        /// <returns></returns>
        public async Task<bool> AparelhoPossuiBiometriaAsync()
        {
            FingerprintAvailability availability = await CrossFingerprint.Current.GetAvailabilityAsync(false);
            // If the plugin reports Denied but the local settings say biometrics is switched on,
            // the device still counts as having biometrics; in every other case only Available
            // counts.
            if (availability.Equals(FingerprintAvailability.Denied) && _dadosSettings.IsBiometriaLigada())
            {
                return true;
            }
            else
            {
                return availability.Equals(FingerprintAvailability.Available);
            }
        }

        /// <summary>
        /// Método que faz a autenticação biometrica no aparelho
        /// </summary>
        /// <returns></returns>
        public async Task<EnumAutenticacaoBiometria> AutenticarAsync()
        {
            try
            {
                // An empty FallbackTitle and AllowAlternativeAuthentication set to false keep the
                // prompt free of a fallback button or alternative authentication.
                var requestConfig = new AuthenticationRequestConfiguration(ObtemTextoDialog(), "Biometria")
                {
                    CancelTitle = "Cancelar",
                    FallbackTitle = string.Empty,
                    AllowAlternativeAuthentication = false
                };
                var result = await CrossFingerprint.Current.AuthenticateAsync(requestConfig);
                return TrataResultado(result);
            }
            catch (Exception ex)
            {
                // An exception leaves no plugin result, so null is passed and the log records
                // "resultadoFingerprint == null" together with the exception.
                LogaErroTelemetria(null, ex);
                return EnumAutenticacaoBiometria.Erro;
            }
        }

        #region METODOS PRIVADOS

        /// <summary>
        /// On Android with a stored CPF the text reads "Biometria para DrataDex", then "CPF : "
        /// with the formatted number, then "Entre com sua digital". On other platforms the first
        /// line is left out, so the text starts with a line break.
        /// </summary>
        private string ObtemTextoDialog()
        {
            string msgDialog = string.Empty;
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                msgDialog = "Biometria para DrataDex";
            }

            if (!string.IsNullOrEmpty(_dadosSettings.ObtemCpfUltimoUsuario()))
            {
                msgDialog += "\r\nCPF : " + Utils.UtilFormatacao.FormataCPFTelaBiometria(_dadosSettings.ObtemCpfUltimoUsuario());
            }

            msgDialog += "\r\nEntre com sua digital";
            return msgDialog;
        }

        /// <summary>
        /// The checks run in order, so an authenticated result wins over any status. Only a result
        /// that matches none of the checks is logged before Erro is returned. A null result gives
        /// Erro without logging.
        /// </summary>
        private EnumAutenticacaoBiometria TrataResultado(FingerprintAuthenticationResult resultadoFingerprint)
        {
            if (resultadoFingerprint == null)
            {
                return EnumAutenticacaoBiometria.Erro;
            }

            if (resultadoFingerprint.Authenticated)
            {
                return EnumAutenticacaoBiometria.Autenticado;
            }

            if (resultadoFingerprint.Status == FingerprintAuthenticationResultStatus.Canceled
                || resultadoFingerprint.Status == FingerprintAuthenticationResultStatus.NotAvailable)
            {
                return EnumAutenticacaoBiometria.Cancelado;
            }

            if (resultadoFingerprint.Status == FingerprintAuthenticationResultStatus.TooManyAttempts)
            {
                return EnumAutenticacaoBiometria.MuitasTentativasIncorretas;
            }

            // This case is found by a substring of the plugin's message, so it applies only when
            // none of the earlier status checks matched.
            if (resultadoFingerprint.ErrorMessage != null && resultadoFingerprint.ErrorMessage.Contains("UI canceled"))
            {
                return EnumAutenticacaoBiometria.TelaDesligou;
            }

            LogaErroTelemetria(resultadoFingerprint);
            return EnumAutenticacaoBiometria.Erro;
        }

        private void LogaErroTelemetria(FingerprintAuthenticationResult resultadoFingerprint, Exception ex = null)
        {
            string erro = "Erro Biometria : ";
            if (resultadoFingerprint != null)
            {
                erro += resultadoFingerprint.Status.ToString();
                erro += " " + (resultadoFingerprint.ErrorMessage ?? string.Empty);
            }
            else
            {
                erro += "resultadoFingerprint == null";
            }

            _telemetria.LogarErro(erro, ex);
        }
        #endregion
    }
}

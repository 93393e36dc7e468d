// Stand-in for Plugin.Fingerprint (CrossFingerprint and Plugin.Fingerprint.Abstractions), written from
// its caller src/Servicos/Biometria.cs. There is no sensor: the sensor is reported Available, and each
// AuthenticateAsync answers with the value of CrossFingerprint.ProximaResposta, which the host sets:
//   true  -> Authenticated, Status Succeeded;
//   false -> not authenticated, Status Failed (the default, so nothing signs in unless the host says so);
//            the fifth failed reading in a row locks the sensor (Status TooManyAttempts), as a phone does.
// The dialog's title and the answer are printed on standard output, as the phone would show them.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        /// <summary>
        /// The sensor's answer to the next (and every later) AuthenticateAsync: true = the finger is
        /// recognised. Set by the host (PhoneHost command "finger ok|fail").
        /// </summary>
        public static bool ProximaResposta { get; set; }

        public static IFingerprint Current { get; } = new SensorSimulado();

        static int falhasSeguidas;

        private class SensorSimulado : IFingerprint
        {
            public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false)
            {
                return Task.FromResult(true);
            }

            public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false)
            {
                return Task.FromResult(FingerprintAvailability.Available);
            }

            public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default)
            {
                Console.WriteLine($"[Biometria] {authRequestConfig?.Title}: digital {(ProximaResposta ? "reconhecida" : "não reconhecida")}");
                falhasSeguidas = ProximaResposta ? 0 : (falhasSeguidas + 1) % 5;
                var resultado = ProximaResposta
                    ? new FingerprintAuthenticationResult { Authenticated = true, Status = FingerprintAuthenticationResultStatus.Succeeded }
                    : new FingerprintAuthenticationResult { Status = falhasSeguidas == 0 ? FingerprintAuthenticationResultStatus.TooManyAttempts : FingerprintAuthenticationResultStatus.Failed, ErrorMessage = "Digital não reconhecida" };
                return Task.FromResult(resultado);
            }
        }
    }
}

namespace Plugin.Fingerprint.Abstractions
{
    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);

        Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false);

        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
    }

    public enum FingerprintAvailability
    {
        Available,
        NoSensor,
        Denied
    }

    public enum FingerprintAuthenticationResultStatus
    {
        Succeeded,
        Failed,
        Canceled,
        TooManyAttempts,
        NotAvailable
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated { get; set; }

        public FingerprintAuthenticationResultStatus Status { get; set; }

        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// What the sensor dialog shows: its title, the reason, and the cancel and fallback buttons.
    /// </summary>
    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }

        public string Reason { get; }

        public string CancelTitle { get; set; }

        public string FallbackTitle { get; set; }

        public bool AllowAlternativeAuthentication { get; set; }
    }
}

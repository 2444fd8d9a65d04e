// Stand-in for the Plugin.Maui.Biometric package, which NuGet does not serve here: the sensor
// answers from the environment variable BIOMETRIC ("success" or "failure"; unset or anything
// else: the phone has no sensor).
namespace Plugin.Maui.Biometric
{
    public enum BiometricResponseStatus
    {
        Success,
        Failure
    }

    public class AuthenticationRequest
    {
        public string Title { get; set; }
        public string NegativeText { get; set; }
        public bool AllowPasswordAuthFallback { get; set; }
    }

    public class AuthenticationResponse
    {
        public BiometricResponseStatus Status { get; set; }
    }

    public class BiometricAuthenticationService
    {
        public static BiometricAuthenticationService Default { get; } = new BiometricAuthenticationService();

        static string Sensor => Environment.GetEnvironmentVariable("BIOMETRIC");

        public bool IsPlatformSupported => Sensor is "success" or "failure";

        public Task<AuthenticationResponse> AuthenticateAsync(AuthenticationRequest request, CancellationToken token)
        {
            var status = Sensor == "success" ? BiometricResponseStatus.Success : BiometricResponseStatus.Failure;
            return Task.FromResult(new AuthenticationResponse { Status = status });
        }
    }
}

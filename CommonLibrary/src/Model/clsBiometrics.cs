/*
 * Plain data holder: a result code and a message, both strings.
 */
namespace CommonLibrary.Model
{
    public class clsBiometrics
    {
        public string ResultCode { get; set; }
        public string ResultMessage { get; set; }
    }
}

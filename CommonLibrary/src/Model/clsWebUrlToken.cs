/*
 * Fields of the device token, which the tests decrypt from the start page's address.
 */
namespace CommonLibrary.Model
{
    public class clsWebUrlToken
    {
        public string Source { get; set; }
        public string DeviceID { get; set; }
        public string FCMToken { get; set; }
        public string Version { get; set; }
    }
}

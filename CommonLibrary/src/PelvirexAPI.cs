using CommonLibrary.Model;

namespace CommonLibrary
{
    /// <summary>
    /// The member site's addresses and the app's identity. ApiKey and ApiIV are Base64 text whose
    /// decoded UTF-8 is the 32-byte AES key and the 16-byte IV of the site's token.
    /// </summary>
    public static class PelvirexAPI
    {
        public static FuncationBLLModel.UrlMode AppMode { get; set; } = FuncationBLLModel.UrlMode.Latest;
        public const string DefaultWebUrl = "https://memberapp.example";
        public const string TestWebUrl = "https://test.memberapp.example";
        public const string AppName = "MemberApp";
        public const string AppVersion = "1.0.0";
        public const string ApiKey = "TWVtYmVyQXBwVG9rZW5LZXktMjAyNi0wMTIzNDU2Nzg=";
        public const string ApiIV = "TWVtYmVyQXBwVG9rZW5JVg==";
    }
}

namespace DORRALIA
{
    /// <summary>
    /// The app came back from the background.
    /// </summary>
    public class NotifyOnResume
    {
    }

    /// <summary>
    /// The app went to the background.
    /// </summary>
    public class NotifyOnSleep
    {
    }

    /// <summary>
    /// The phone opened the app with an app link.
    /// </summary>
    public class NotifyOnAppLinkRequestReceived
    {
        public Uri uri { get; set; }
    }

    /// <summary>
    /// An address for the start page to load.
    /// </summary>
    public class NotifyNewWebUrl
    {
        public string Url { get; set; }
    }
}

using Microsoft.Maui.Storage;

namespace CommonLibrary
{
    /// <summary>
    /// The app's settings, kept in Preferences so they last between starts.
    /// </summary>
    public static class Settings
    {
        public static string APP_TOKEN
        {
            get => Preferences.Get(nameof(APP_TOKEN), "");
            set => Preferences.Set(nameof(APP_TOKEN), value);
        }

        public static string FCM_TOKEN => Preferences.Get(nameof(FCM_TOKEN), "");

        public static string APP_WEB_URL
        {
            get => Preferences.Get(nameof(APP_WEB_URL), "");
            set => Preferences.Set(nameof(APP_WEB_URL), value);
        }
    }
}

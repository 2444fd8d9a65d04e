namespace CommonLibrary.Component
{
    /// <summary>
    /// A web view that loads <see cref="Uri"/>, reports the address of each navigation the page
    /// starts, and raises <see cref="JavaScriptAction"/> for each message the loaded page posts.
    /// </summary>
    public class HybridWebView : WebView
    {
        public HybridWebView()
        {
            Navigating += (sender, e) => WebNavigatingDelegate?.Invoke(e.Url);
        }

        public string Uri
        {
            get => (Source as UrlWebViewSource)?.Url;
            set => Source = value;
        }

        public Action<string> WebNavigatingDelegate { get; set; }

        public event EventHandler<JavaScriptActionEventArgs> JavaScriptAction;

        public bool GetCanGoBack() => CanGoBack;

        /// <summary>
        /// Called by the phone's script bridge with each message the loaded page posts.
        /// </summary>
        public void InvokeAction(string jsonText)
        {
            JavaScriptAction?.Invoke(this, new JavaScriptActionEventArgs { JsonText = jsonText });
        }
    }
}

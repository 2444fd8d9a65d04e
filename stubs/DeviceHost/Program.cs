// Stand-in for the phone: does what MAUI's platform part does on a device (main thread, device
// services, window, web view), reads one event a line from standard input and prints the top
// page after each. See README.md for the event lines.
using System.Collections.Concurrent;
using System.Reflection;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Networking;

var mainQueue = new BlockingCollection<Action>();
DispatcherProvider.SetCurrent(new PhoneDispatcher(mainQueue, Thread.CurrentThread));
Install(typeof(Preferences), "SetDefault", new PhonePreferences());
Install(typeof(Connectivity), "SetCurrent", new PhoneConnectivity(args.Contains("--offline") ? NetworkAccess.None : NetworkAccess.Internet));
Install(typeof(Share), "SetDefault", new PhoneShare());
Install(typeof(Launcher), "SetDefault", new PhoneLauncher());

var mauiApp = MemberApp.MauiProgram.CreateMauiApp();
var app = (Application)mauiApp.Services.GetRequiredService<IApplication>();
IWindow window = ((IApplication)app).CreateWindow(new ActivationState(new MauiContext(mauiApp.Services)));
var histories = new Dictionary<WebView, List<string>>();

Settle();
while (Console.ReadLine() is string line)
{
    var parts = line.Split(' ', 2);
    var argument = parts.Length > 1 ? parts[1] : "";
    var page = TopPage();
    var webView = WebViewOf(page);
    switch (parts[0])
    {
        case "js" when webView is CommonLibrary.Component.HybridWebView hybridWebView:
            hybridWebView.InvokeAction(argument);
            break;
        case "nav" when webView != null:
            if (!((IWebView)webView).Navigating(WebNavigationEvent.NewPage, argument))
            {
                History(webView).Add(argument);
                ((IWebView)webView).CanGoBack = true;
            }
            break;
        case "back":
            page.SendBackButtonPressed();
            break;
        case "sleep":
            window.Stopped();
            break;
        case "resume":
            window.Resumed();
            break;
        case "link":
            app.SendOnAppLinkRequestReceived(new Uri(argument));
            break;
    }
    Settle();
}

// Runs the work queued for the main thread, including work that other threads post shortly after,
// then prints the top page.
void Settle()
{
    while (mainQueue.TryTake(out var work, 200))
    {
        work();
    }
    var page = TopPage();
    var webView = WebViewOf(page);
    var address = webView == null ? "" : History(webView).LastOrDefault();
    Console.WriteLine($"page: {page.AutomationId} depth: {page.Navigation.NavigationStack.Count} url: {address}");
}

Page TopPage() => ((Window)window).Page.Navigation.NavigationStack[^1];

WebView WebViewOf(Page page) => (page as ContentPage)?.Content as WebView;

// The web view's own part: its Source starts its history, each navigation not cancelled enters it,
// GoBack leaves the last one, and each script it is asked to run is written out.
List<string> History(WebView webView)
{
    if (histories.TryGetValue(webView, out var history))
    {
        return history;
    }
    history = histories[webView] = new List<string>();
    void Load()
    {
        history.Clear();
        if (webView.Source is UrlWebViewSource source)
        {
            history.Add(source.Url);
        }
        ((IWebView)webView).CanGoBack = false;
    }
    Load();
    webView.PropertyChanged += (sender, e) =>
    {
        if (e.PropertyName == nameof(WebView.Source))
        {
            Load();
        }
    };
    var controller = (IWebViewController)webView;
    controller.GoBackRequested += (sender, e) =>
    {
        if (history.Count > 1)
        {
            history.RemoveAt(history.Count - 1);
        }
        ((IWebView)webView).CanGoBack = history.Count > 1;
    };
    controller.EvaluateJavaScriptRequested += script =>
    {
        Console.WriteLine($"script: {script}");
        // Every script gets the text "null" here, whereas MAUI's EvaluateJavaScriptAsync returns
        // the script's result from the page.
        return Task.FromResult("null");
    };
    return history;
}

// MAUI keeps the setters of its device services internal.
static void Install(Type service, string setter, object implementation) =>
    service.GetMethod(setter, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { implementation });

class PhoneDispatcher(BlockingCollection<Action> queue, Thread mainThread) : IDispatcherProvider, IDispatcher
{
    public IDispatcher GetForCurrentThread() => this;

    public bool IsDispatchRequired => Thread.CurrentThread != mainThread;

    public bool Dispatch(Action action)
    {
        queue.Add(action);
        return true;
    }

    /// <summary>
    /// Throws here; MAUI dispatchers run the action on the main thread after the delay.
    /// </summary>
    public bool DispatchDelayed(TimeSpan delay, Action action) => throw new NotSupportedException();

    /// <summary>
    /// Throws here; MAUI dispatchers return a timer.
    /// </summary>
    public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
}

class PhonePreferences : IPreferences
{
    readonly Dictionary<(string, string), object> values = new();

    public bool ContainsKey(string key, string sharedName) => values.ContainsKey((sharedName, key));

    public void Remove(string key, string sharedName) => values.Remove((sharedName, key));

    /// <summary>
    /// Throws here; MAUI's Preferences.Clear removes every key under the shared name.
    /// </summary>
    public void Clear(string sharedName) => throw new NotSupportedException();

    public void Set<T>(string key, T value, string sharedName) => values[(sharedName, key)] = value;

    public T Get<T>(string key, T defaultValue, string sharedName) =>
        values.TryGetValue((sharedName, key), out var value) ? (T)value : defaultValue;
}

class PhoneConnectivity(NetworkAccess access) : IConnectivity
{
    public IEnumerable<ConnectionProfile> ConnectionProfiles => throw new NotSupportedException();

    public NetworkAccess NetworkAccess => access;

    /// <summary>
    /// Handlers are dropped, so unlike MAUI this never raises ConnectivityChanged; access stays as
    /// set at start.
    /// </summary>
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
}

class PhoneShare : IShare
{
    public Task RequestAsync(ShareTextRequest request)
    {
        // Writes the request instead of opening the system share sheet.
        Console.WriteLine($"share: {request.Title} | {request.Text} | {request.Uri}");
        return Task.CompletedTask;
    }

    public Task RequestAsync(ShareFileRequest request) => throw new NotSupportedException();

    public Task RequestAsync(ShareMultipleFilesRequest request) => throw new NotSupportedException();
}

class PhoneLauncher : ILauncher
{
    public Task<bool> CanOpenAsync(Uri uri) => throw new NotSupportedException();

    public Task<bool> OpenAsync(Uri uri)
    {
        // Writes the address and reports success instead of opening it in another app.
        Console.WriteLine($"open: {uri.OriginalString}");
        return Task.FromResult(true);
    }

    public Task<bool> OpenAsync(OpenFileRequest request) => throw new NotSupportedException();

    public Task<bool> TryOpenAsync(Uri uri) => throw new NotSupportedException();
}

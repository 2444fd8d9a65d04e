using CommonLibrary;
using CommonLibrary.Component;
using CommonLibrary.Model;
using CommonLibrary.View;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using InterfaceLibrary;
using InterfaceLibrary.BLL;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using Plugin.Maui.Biometric;
using System.Diagnostics;
using static System.Runtime.InteropServices.JavaScript.JSType;
using Location = Microsoft.Maui.Devices.Sensors.Location;

namespace View;

public partial class StartView : CommonContentPage
{
    public HybridWebView WebViewApp;
    IFuncationBLL _func;
    INavigationService _nas;
    bool UseLinepay = false;
    CommonLibrary.Model.FuncationBLLModel.BrightnessMode brightnessMode = CommonLibrary.Model.FuncationBLLModel.BrightnessMode.Bright;
    private string UseWebUrl = "";

    public StartView()
	{
		InitializeComponent();

        _nas = Ioc.Default.GetService<INavigationService>();
        _func = Ioc.Default.GetService<IFuncationBLL>();

        NavigationPage.SetHasBackButton(this, false);

        WeakReferenceMessenger.Default.Register<DORRALIA.NotifyOnResume>(this, NotifyOnResume);
        WeakReferenceMessenger.Default.Register<DORRALIA.NotifyOnSleep>(this, NotifyOnSleep);
        WeakReferenceMessenger.Default.Register<DORRALIA.NotifyOnAppLinkRequestReceived>(this, NotifyOnAppLinkRequestReceived);
        WeakReferenceMessenger.Default.Register<DORRALIA.NotifyNewWebUrl>(this, NotifyNewWebUrl);

        InitialSetting();

        try
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                string url = _func.GetMainPageUrl();
                WebRedirect(url);
            }
            else 
            {
                DisplayAlert("", "無網路連線，請檢查網路連線狀態。", "確定");
            }
        }
        catch 
        {
            DisplayAlert("", "系統暫時發生異常，請重新執行。", "確定");
        }
    }

    public void WebRedirect(string url)
    {
        try
        {
            WebViewApp = new HybridWebView();
            WebViewApp.VerticalOptions = LayoutOptions.FillAndExpand;
            WebViewApp.Uri = url;
            WebViewApp.JavaScriptAction += WebView_JavaScriptAction;
            WebViewApp.WebNavigatingDelegate = this.WebViewNavigating;

            Content = WebViewApp;
        }
        catch (Exception)
        {

            throw;
        }
    }

    private void InitialSetting() 
    {
        if (string.IsNullOrEmpty(Settings.APP_TOKEN)) 
        {
            Settings.APP_TOKEN = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
        }

        if (string.IsNullOrEmpty(Settings.APP_WEB_URL))
        {
            Settings.APP_WEB_URL = PelvirexAPI.DefaultWebUrl;
        }
    }

    private void WebView_JavaScriptAction(object? sender, JavaScriptActionEventArgs e) 
    {
        try
        {
            clsWebViewData DataModel = JsonConvert.DeserializeObject<clsWebViewData>(e.JsonText);
            string cmdobj = DataModel.Command.ToLower();
            if (cmdobj.Equals("share"))
            {
                _func.OpenShare((string)DataModel.Content);
            }
            else if (cmdobj.Equals("biometrics"))
            {
                OpenBiometrics();
            }
            else if (cmdobj.Equals("pay"))
            {
                _nas.GoToCreditCard(DataModel.Content.ToString());
            }
            else if (cmdobj.Equals("brightness")) 
            {                
                brightnessMode = (CommonLibrary.Model.FuncationBLLModel.BrightnessMode)Enum.Parse(typeof(CommonLibrary.Model.FuncationBLLModel.BrightnessMode), DataModel.Content.ToString(), true);
                _func.OpenBrightness(brightnessMode);
            }
            else if (cmdobj.Equals("loading")) 
            {
                _func.OpenLoading((string)DataModel.Content);
            }
        }
        catch (Exception ex) 
        {
        }
    }

    /// <summary>
    /// 以外部應用程式開啟特定連結
    /// </summary>
    /// <param name="url"></param>
    private void WebViewNavigating(string url)
    {
        //由瀏覽器開啟
        if (url.IndexOf("&RETEXVIEWMODE=OU") >= 0 ||
            url.StartsWith("mailto") ||
            url.StartsWith("tel") ||
            url.StartsWith("line"))
        {
            try
            {
                if (url.StartsWith("line")) 
                {
                    UseLinepay = true;
                }

                Launcher.OpenAsync(url);
            }
            catch (Exception ex)
            {
                //no mail apps or other error
            }
        }
    }

    protected override bool OnBackButtonPressed()
    {
        if (WebViewApp != null && WebViewApp.GetCanGoBack())
        {
            WebViewApp.GoBack();
        }
        else 
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                bool answer = await DisplayAlert("離開應用程式", "是否確定離開？", "確定", "取消");
                if (answer == true)
                {
                    try
                    {
                        Process currentProcess = Process.GetCurrentProcess();
                        currentProcess.Kill();
                    }
                    catch
                    {
                    }
                }
            });
        }

        return true;
    }

    private void NotifyOnSleep(object ob, DORRALIA.NotifyOnSleep msg)
    {
        try
        {
            if (brightnessMode == CommonLibrary.Model.FuncationBLLModel.BrightnessMode.Open) 
            {
                brightnessMode = CommonLibrary.Model.FuncationBLLModel.BrightnessMode.Pending;
                _func.OpenBrightness(CommonLibrary.Model.FuncationBLLModel.BrightnessMode.Back);
            }

            if (UseLinepay) 
            {
                UseWebUrl = PelvirexAPI.AppMode == CommonLibrary.Model.FuncationBLLModel.UrlMode.Latest ? PelvirexAPI.DefaultWebUrl : PelvirexAPI.TestWebUrl;
                UseLinepay = true;
            }
        }
        catch (Exception)
        {
        }
    }

    private void NotifyOnResume(object recipient, DORRALIA.NotifyOnResume message)
    {
        try
        {
            if (brightnessMode == CommonLibrary.Model.FuncationBLLModel.BrightnessMode.Pending)
            {
                brightnessMode = CommonLibrary.Model.FuncationBLLModel.BrightnessMode.Open;
                _func.OpenBrightness(CommonLibrary.Model.FuncationBLLModel.BrightnessMode.Open);
            }

            if (UseLinepay)
            {
                UseLinepay = false;
                _func.OpenLoading("show");

                if (UseWebUrl == "")
                {
                    UseWebUrl = PelvirexAPI.AppMode == CommonLibrary.Model.FuncationBLLModel.UrlMode.Latest ? PelvirexAPI.DefaultWebUrl : PelvirexAPI.TestWebUrl;
                }

                string url = UseWebUrl + "/Sale/APPReturnBack";
                WebRedirect(url);
            }
        }
        catch (Exception)
        {
        }
    }

    private void NotifyOnAppLinkRequestReceived(object recipient, DORRALIA.NotifyOnAppLinkRequestReceived message)
    {
        if (message.uri.Segments != null)
        {
            try
            {
                if (UseLinepay) 
                {
                    UseLinepay = false;                    
                }

                if (!IsSiteUri(message.uri))
                {
                    return;
                }

                _func.OpenLoading("show");
                WeakReferenceMessenger.Default.Send(new DORRALIA.NotifyNewWebUrl { Url = message.uri.ToString() });
            }
            catch (Exception)
            {
            }
        }
    }

    private bool IsSiteUri(Uri uri)
    {
        if (uri == null || !uri.IsAbsoluteUri ||
            (uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeHttp))
        {
            return false;
        }

        foreach (string site in new[] { _func.GetMainPageUrl(), Settings.APP_WEB_URL, PelvirexAPI.DefaultWebUrl, PelvirexAPI.TestWebUrl })
        {
            if (Uri.TryCreate(site, UriKind.Absolute, out Uri? siteUri) &&
                string.Equals(siteUri.Host, uri.Host, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    private void NotifyNewWebUrl(object recipient, DORRALIA.NotifyNewWebUrl message)
    {
        if (message.Url != "")
        {
            WebRedirect(message.Url);
        }
    }
    /// <summary>
    /// 開啟結果通知執行端生物辨識結果
    /// </summary>
    private async void OpenBiometrics() 
    {
        try
        {
            clsWebViewData WebViewData = new clsWebViewData() { Command = "biometrics" };
            clsBiometrics Biometrics = new clsBiometrics();

            if (BiometricAuthenticationService.Default.IsPlatformSupported)
            {                
                var req = new AuthenticationRequest()
                {
                    Title = "系統需要使用您指紋/臉部辨識",
                    NegativeText = "取消"
                };
#if IOS
                req.AllowPasswordAuthFallback = false;
#endif
                var result = await BiometricAuthenticationService.Default.AuthenticateAsync(req, CancellationToken.None);

                if (result.Status == BiometricResponseStatus.Success)
                {
                    Biometrics.ResultCode = "00";
                    Biometrics.ResultMessage = "成功";
                }
                else if (result.Status == BiometricResponseStatus.Failure) 
                {
                    Biometrics.ResultCode = "01";
                    Biometrics.ResultMessage = "失敗";
                }
            }
            else 
            {
                Biometrics.ResultCode = "11";
                Biometrics.ResultMessage = "行動裝置不支援";
            }

            WebViewData.Content = Biometrics;            
            await WebViewApp.EvaluateJavaScriptAsync("invokeJavaScriptAction('" + JsonConvert.SerializeObject(WebViewData) + "');");
        }
        catch (Exception) 
        {
        }
    }
}

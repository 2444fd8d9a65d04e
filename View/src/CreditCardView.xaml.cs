/*
 * Shows a web page in a web view and closes the page when the web view tries to load a URL
 * containing the marker held in viewMode. Setting WebUrl loads a new address. When the marker URL
 * appears, the navigating handler sends it through the weak-reference messenger, where StartView's
 * handler passes it to WebRedirect to load in its own web view, and then pops this page through
 * the navigation service. The page gets both of its services from the Ioc container when it is
 * created.
 */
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
using static System.Runtime.InteropServices.JavaScript.JSType;
using Location = Microsoft.Maui.Devices.Sensors.Location;

namespace View;

public partial class CreditCardView : CommonContentPage
{
    INavigationService _nas;
    IFuncationBLL _func;
    string viewMode = "RETEXVIEWMODE=HOME";

    private string _webUrl = "";
    public string WebUrl
    {
        get => _webUrl;
        set
        {
            // Skipping an equal value keeps the web view from reloading when the same URL is set
            // again.
            if (_webUrl != value)
            {
                _webUrl = value;
                webView.Source = _webUrl;
            }
        }
    }
    public CreditCardView()
    {
        InitializeComponent();

        _nas = Ioc.Default.GetService<INavigationService>();
        _func = Ioc.Default.GetService<IFuncationBLL>();
    }

    protected override bool OnBackButtonPressed()
    {
        Device.BeginInvokeOnMainThread(async () =>
        {
            try
            {
                await _nas.PopView();
            }
            catch
            {

            }
        });

        // Returning true stops the platform's default back action, and the pop runs later on the
        // main thread; any error it throws is dropped.
        return true;
    }

    private async void webView_Navigating(object sender, WebNavigatingEventArgs e)
    {
        if (e.Url.IndexOf(viewMode) >= 0)
        {
            // Cancelled before the pop is awaited, as the web view reads Cancel when this handler
            // returns, so the marker URL is not loaded here.
            e.Cancel = true;
            try
            {
                WeakReferenceMessenger.Default.Send(new DORRALIA.NotifyNewWebUrl { Url = e.Url });
                await _nas.PopView();
            }
            catch (Exception)
            {
            }
        }
    }
}

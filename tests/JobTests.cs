using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using CommonLibrary;
using CommonLibrary.Model;
using Newtonsoft.Json;
using Xunit;

/// <summary>
/// Each job as the phone plays it: the app starts through MauiProgram and App on stubs/DeviceHost,
/// which reads the given event lines and prints what the app does.
/// </summary>
public class JobTests
{
    const string StartPage = "page: Start depth: 2 url: https://memberapp.example?token=";

    static string[] RunWith(string biometric, string arguments, params string[] events)
    {
        var start = new ProcessStartInfo("dotnet", "DeviceHost.dll " + arguments)
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["BIOMETRIC"] = biometric;
        using var host = Process.Start(start);
        foreach (var line in events)
        {
            host.StandardInput.WriteLine(line);
        }
        host.StandardInput.Close();
        var output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        Assert.Equal(0, host.ExitCode);
        return output.Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    static string[] Run(params string[] events) => RunWith("", "", events);

    static string Js(string command, string content) =>
        JsonConvert.SerializeObject(new clsWebViewData { Command = command, Content = content });

    [Fact]
    public void Start_loads_the_site_with_the_encrypted_device_token()
    {
        var page = Assert.Single(Run());
        Assert.StartsWith(StartPage, page);

        var cipher = Convert.FromBase64String(HttpUtility.UrlDecode(page.Substring(StartPage.Length)));
        using var aes = Aes.Create();
        aes.Key = Convert.FromBase64String(PelvirexAPI.ApiKey);
        var json = Encoding.UTF8.GetString(aes.DecryptCbc(cipher, Convert.FromBase64String(PelvirexAPI.ApiIV)));
        var token = JsonConvert.DeserializeObject<clsWebUrlToken>(json);
        Assert.Matches("^[0-9A-F]{32}$", token.DeviceID);
        Assert.Equal(PelvirexAPI.AppName, token.Source);
        Assert.Equal(PelvirexAPI.AppVersion, token.Version);
    }

    [Fact]
    public void Start_offline_loads_no_page()
    {
        Assert.Equal(new[] { "page: Start depth: 2 url: " }, RunWith("", "--offline"));
    }
}

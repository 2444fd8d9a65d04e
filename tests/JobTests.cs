/*
 * Each test starts DeviceHost as a child dotnet process, writes event lines to its input and
 * checks what it prints. The host prints one page line at start and one after each event, so an
 * event's own lines sit just before its page line, which is why asserts read output[1], output[3]
 * and so on.
 */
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
    /// <summary>
    /// Start line up to the token value: depth 2 is App's empty root page plus the start page.
    /// </summary>
    const string StartPage = "page: Start depth: 2 url: https://memberapp.example?token=";

    /// <summary>
    /// Closing input makes the host's ReadLine return null and end its loop, so ReadToEnd returns
    /// after every event is handled; a nonzero exit fails the test first.
    /// </summary>
    static string[] RunWith(string biometric, string arguments, params string[] events)
    {
        var start = new ProcessStartInfo("dotnet", "DeviceHost.dll " + arguments)
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        // Run's empty value is neither success nor failure, so the sensor stub then reports no
        // sensor.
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

    /// <summary>
    /// Content is a string, so a JSON payload arrives as an escaped string inside the outer JSON.
    /// </summary>
    static string Js(string command, string content) =>
        JsonConvert.SerializeObject(new clsWebViewData { Command = command, Content = content });

    [Fact]
    public void Start_loads_the_site_with_the_encrypted_device_token()
    {
        var page = Assert.Single(Run());
        Assert.StartsWith(StartPage, page);

        // The token is URL-encoded Base64 of AES-CBC cipher text; decrypting with PelvirexAPI's
        // key and IV gives clsWebUrlToken JSON with a 32-digit uppercase hex DeviceID.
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
        // Under --offline the start page still opens, but its url field stays empty.
        Assert.Equal(new[] { "page: Start depth: 2 url: " }, RunWith("", "--offline"));
    }

    [Fact]
    public void Share_opens_the_share_sheet_for_text_and_uri()
    {
        var output = Run(
            "js " + Js("share", "{\"Type\":\"text\",\"Title\":\"T\",\"Text\":\"hello\"}"),
            "js " + Js("share", "{\"Type\":\"URI\",\"Title\":\"T\",\"Uri\":\"https://memberapp.example/p/1\"}"));
        // A text share leaves Uri empty; a URI share leaves Text empty.
        Assert.Equal("share: T | hello | ", output[1]);
        Assert.Equal("share: T |  | https://memberapp.example/p/1", output[3]);
    }

    [Fact]
    public void Share_with_bad_json_or_another_type_does_nothing()
    {
        var output = Run(
            "js " + Js("share", "not json"),
            "js " + Js("share", "{\"Type\":\"file\",\"Title\":\"T\",\"Text\":\"hello\"}"));
        Assert.All(output, line => Assert.StartsWith(StartPage, line));
    }

    /// <summary>
    /// Sensor success gives 00, failure 01 and no sensor 11, sent back to the page as a script the
    /// host prints.
    /// </summary>
    [Theory]
    [InlineData("success", "00")]
    [InlineData("failure", "01")]
    [InlineData("", "11")]
    public void Biometrics_answers_the_page_with_the_sensors_result(string sensor, string resultCode)
    {
        var output = RunWith(sensor, "", "js {\"Command\":\"biometrics\"}");
        Assert.StartsWith("script: ", output[1]);
        Assert.Contains("invokeJavaScriptAction(", output[1]);
        Assert.Contains("\"ResultCode\":\"" + resultCode + "\"", output[1]);
    }

    [Fact]
    public void Pay_opens_the_card_page_and_home_or_back_closes_it()
    {
        var pay = "js " + Js("pay", "https://pay.memberapp.example/card?id=7");
        // The card page opens at depth 3; the HOME address pops it and the start page shows that
        // address; a second pay then back ends on that same line.
        var output = Run(pay, "nav https://memberapp.example/Sale/Done?RETEXVIEWMODE=HOME", pay, "back");
        Assert.Equal("page: CreditCard depth: 3 url: https://pay.memberapp.example/card?id=7", output[1]);
        Assert.Equal("page: Start depth: 2 url: https://memberapp.example/Sale/Done?RETEXVIEWMODE=HOME", output[2]);
        Assert.StartsWith("page: CreditCard depth: 3", output[3]);
        Assert.Equal(output[2], output[4]);
    }

    [Fact]
    public void Brightness_open_sets_full_and_back_restores_the_saved_level()
    {
        // back writes 0.5, the level saved by open, which is the stub's starting level.
        var output = Run("js " + Js("brightness", "open"), "js " + Js("brightness", "back"));
        Assert.Equal("brightness: 1", output[1]);
        Assert.Equal("brightness: 0.5", output[3]);
    }

    [Fact]
    public void Brightness_back_with_nothing_saved_keeps_the_level()
    {
        // With nothing saved, back still writes the current 0.5.
        Assert.Equal("brightness: 0.5", Run("js " + Js("brightness", "back"))[1]);
    }

    [Fact]
    public void Loading_shows_on_show_and_hides_on_anything_else()
    {
        var output = Run("js " + Js("loading", "SHOW"), "js " + Js("loading", "hide"));
        Assert.Equal("loading: shown", output[1]);
        Assert.Equal("loading: hidden", output[3]);
    }

    [Fact]
    public void Outside_links_go_to_the_launcher_and_line_returns_on_resume()
    {
        var output = Run(
            "nav mailto:a@memberapp.example",
            "nav tel:0212345678",
            "nav https://memberapp.example/x?a=1&RETEXVIEWMODE=OU",
            "nav https://memberapp.example/news",
            "nav line://pay/1",
            "sleep",
            "resume");
        // All but the news address go to the launcher, so a site address stays in the web view
        // unless it has RETEXVIEWMODE=OU.
        Assert.Equal(
            new[] { "open: mailto:a@memberapp.example", "open: tel:0212345678", "open: https://memberapp.example/x?a=1&RETEXVIEWMODE=OU", "open: line://pay/1", "loading: shown" },
            output.Where(line => !line.StartsWith("page: ")));
        Assert.Equal("page: Start depth: 2 url: https://memberapp.example/Sale/APPReturnBack", output[^1]);
    }

    [Fact]
    public void Back_goes_back_in_the_web_history()
    {
        var output = Run("nav https://memberapp.example/news", "back");
        // back pops the web history, not the page, restoring the start line.
        Assert.Equal("page: Start depth: 2 url: https://memberapp.example/news", output[1]);
        Assert.Equal(output[0], output[2]);
    }

    [Fact]
    public void Sleep_restores_the_brightness_and_resume_opens_it_again_on_the_same_page()
    {
        var output = Run("js " + Js("brightness", "open"), "sleep", "resume");
        // Sleep writes the saved 0.5, resume writes 1 again, and no page line changes.
        Assert.Equal(new[] { "brightness: 1", "brightness: 0.5", "brightness: 1" }, output.Where(line => !line.StartsWith("page: ")));
        Assert.All(output.Where(line => line.StartsWith("page: ")), line => Assert.Equal(output[0], line));
    }

    [Fact]
    public void App_link_on_the_site_loads_in_the_start_page()
    {
        var output = Run("link https://memberapp.example/news/5");
        Assert.Equal("loading: shown", output[1]);
        Assert.Equal("page: Start depth: 2 url: https://memberapp.example/news/5", output[2]);
    }

    [Fact]
    public void App_link_to_another_host_is_ignored()
    {
        var output = Run("link https://elsewhere.example/x");
        // Another host prints nothing but two unchanged start lines.
        Assert.Equal(new[] { output[0], output[0] }, output);
    }
}

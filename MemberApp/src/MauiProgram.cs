using BLL;
using CommunityToolkit.Mvvm.DependencyInjection;
using InterfaceLibrary;
using InterfaceLibrary.BLL;
using Navigation;

namespace MemberApp;

public static class MauiProgram
{
    /// <summary>
    /// Builds the app and hands its services to Ioc.Default, where the views look them up.
    /// </summary>
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();
        builder.Services.AddSingleton<INavigationService, PageNavigation>();
        builder.Services.AddSingleton<IFuncationBLL, FuncationBLL>();

        var app = builder.Build();
        Ioc.Default.ConfigureServices(app.Services);
        return app;
    }
}

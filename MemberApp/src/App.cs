using CommunityToolkit.Mvvm.Messaging;
using InterfaceLibrary;

namespace MemberApp;

/// <summary>
/// Opens the start page over an empty root page, and tells the start page when the app sleeps,
/// resumes or is opened with an app link.
/// </summary>
public class App : Application
{
    public App(INavigationService navigationService)
    {
        MainPage = new NavigationPage(new ContentPage());
        navigationService.GoToStartView();
    }

    protected override void OnSleep() => WeakReferenceMessenger.Default.Send(new DORRALIA.NotifyOnSleep());

    protected override void OnResume() => WeakReferenceMessenger.Default.Send(new DORRALIA.NotifyOnResume());

    protected override void OnAppLinkRequestReceived(Uri uri) =>
        WeakReferenceMessenger.Default.Send(new DORRALIA.NotifyOnAppLinkRequestReceived { uri = uri });
}

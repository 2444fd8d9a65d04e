// Stand-in for the Acr.UserDialogs package, which NuGet does not serve here: the loading overlay
// is written to the console instead of drawn over the screen.
namespace Acr.UserDialogs
{
    public enum MaskType
    {
        Clear
    }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public void ShowLoading(string title, MaskType maskType) => Console.WriteLine("loading: shown");

        public void HideLoading() => Console.WriteLine("loading: hidden");
    }
}

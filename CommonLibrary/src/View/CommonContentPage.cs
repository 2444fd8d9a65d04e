namespace CommonLibrary.View
{
    /// <summary>
    /// The root of the app's XAML pages.
    /// </summary>
    public class CommonContentPage : ContentPage
    {
    }
}

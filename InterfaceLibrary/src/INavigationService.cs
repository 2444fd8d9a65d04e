/*
 * Opens the start or card page; PopView is the only asynchronous call.
 */
namespace InterfaceLibrary
{
    public interface INavigationService
    {
        void GoToStartView();

        void GoToCreditCard(string url);

        Task PopView();
    }
}

/*
 * Pushes views onto the current main page's navigation stack on behalf of the navigation service.
 * Start and credit-card navigation run on the UI dispatcher, and pop to root first when a page
 * with the same AutomationId is already stacked. The start view is built once and reused, while
 * each credit-card call builds a new view.
 */
using System.Linq;
using System.Threading.Tasks;
using InterfaceLibrary;
using Microsoft.Maui.Controls;
using View;

namespace Navigation
{
    public class PageNavigation : INavigationService
    {
        /// <summary>
        /// Created lazily on the first GoToStartView call and reused by later calls.
        /// </summary>
        private StartView _startView;

        public void GoToStartView()
        {
            Application.Current.Dispatcher.Dispatch(() =>
                {
                    _startView ??= new StartView() { AutomationId="Start"};

                    // Matches the "Start" AutomationId set above, so an already-stacked start view
                    // triggers a return to root before it is pushed again.
                    if (Application.Current.MainPage.Navigation.NavigationStack.Any(z => z != null && z.AutomationId == "Start"))
                        Application.Current.MainPage.Navigation.PopToRootAsync();

                    Application.Current.MainPage.Navigation.PushAsync(_startView, false);
                }
            );
        }

        public async void GoToCreditCard(string url)
        {
            Application.Current.Dispatcher.Dispatch(() =>
                {
                    CreditCardView v = new()
                    {
                        WebUrl = url,
                        AutomationId = "CreditCard"
                    };

                    NavigationPage.SetBackButtonTitle(v, "back");

                    if (Application.Current.MainPage.Navigation.NavigationStack.Any(z => z != null && z.AutomationId == "CreditCard"))
                        Application.Current.MainPage.Navigation.PopToRootAsync();

                    Application.Current.MainPage.Navigation.PushAsync(v, false);
                }
            );
        }

        public async Task PopView()
        {
            int nav = Application.Current.MainPage.Navigation.NavigationStack.Count;

                // For example, three stacked pages pops one, leaving two; two or fewer does
                // nothing.
                if(nav > 2)
                    await Application.Current.MainPage.Navigation.PopAsync();
            }
    }
}

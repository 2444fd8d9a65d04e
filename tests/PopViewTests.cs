/*
 * Builds a three-page stack under a bare Application, then checks that PopView removes the top
 * page once and leaves the last two pages on the second call.
 */
using Navigation;
using Xunit;

public class PopViewTests
{
    [Fact]
    public async Task PopView_leaves_at_least_two_pages()
    {
        var app = new Application { MainPage = new NavigationPage(new ContentPage()) };
        var stack = app.MainPage.Navigation;
        await stack.PushAsync(new ContentPage());
        await stack.PushAsync(new ContentPage());
        var navigation = new PageNavigation();

        await navigation.PopView();
        Assert.Equal(2, stack.NavigationStack.Count);
        await navigation.PopView();
        Assert.Equal(2, stack.NavigationStack.Count);
    }
}

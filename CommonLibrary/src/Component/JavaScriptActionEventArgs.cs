/*
 * Carries the raw JSON text of one message a page posts.
 */
namespace CommonLibrary.Component
{
    public class JavaScriptActionEventArgs : EventArgs
    {
        public string JsonText { get; set; }
    }
}

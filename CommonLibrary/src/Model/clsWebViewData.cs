/*
 * Message a page posts: a command name and content of any type.
 */
namespace CommonLibrary.Model
{
    public class clsWebViewData
    {
        public string Command { get; set; }
        public object Content { get; set; }
    }
}

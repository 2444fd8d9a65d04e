/*
 * Share request fields, all strings; tests post them as JSON with Type text or URI.
 */
namespace CommonLibrary.Model
{
    public class clsShareCode
    {
        public string Type { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }
}

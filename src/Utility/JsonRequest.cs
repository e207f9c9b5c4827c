/*
 * Stores a URL passed to the constructor in a settable property.
 */
namespace Utility
{
    public class JsonRequest
    {
        public string apiUrl { get; set; }
        public JsonRequest(string url)
        {
            apiUrl = url;
        }
    }
}

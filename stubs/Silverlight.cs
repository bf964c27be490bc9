// Stand-in for the few names of Silverlight's System.Windows.dll that the app's logic uses.
namespace System.Net
{
    public static class HttpUtility
    {
        public static string HtmlDecode(string html)
        {
            return WebUtility.HtmlDecode(html);
        }
    }
}

namespace System.Windows.Controls { }

namespace System.Windows.Shapes { }

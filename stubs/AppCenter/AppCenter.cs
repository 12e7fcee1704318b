// Stand-in for the Microsoft.AppCenter analytics service (not served here): the app starts it with
// its services and nothing is sent anywhere.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>Nothing is sent: the stand-in has no service behind it.</summary>
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes { }
}

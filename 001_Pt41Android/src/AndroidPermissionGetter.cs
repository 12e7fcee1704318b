using System;
using SharedProjectQuamemex.CustomTypes;

namespace Pt41Android
{
    public class AndroidPermissionGetter : IAndroidPermissionGetter
    {
        /// <summary>
        /// Does nothing and never invokes the callback, so callers waiting on it get no result.
        /// </summary>
        public void GetGooglePlayPermision(Action<bool> wasGooglePlayError)
        {
        }

        public void GetExternalStoragePermision(Action<bool> wasErrorFunc)
        {
            MainActivity.Instance.GetPickFilePermission(wasErrorFunc);
        }
    }
}

/*
 * Registers an Android permission helper with the Xamarin.Forms dependency service; storage
 * requests are forwarded to the running main activity, which reports the outcome by callback.
 */
using System;
using SharedProjectQuamemex.CustomTypes;
[assembly: Xamarin.Forms.Dependency(typeof(Pt41Android.AndroidPermissionGetter))]

namespace Pt41Android
{
    public class AndroidPermissionGetter : IAndroidPermissionGetter
    {
        public void GetGooglePlayPermission(Action<bool> wasGooglePlayError)
        {
        }

        public void GetExternalStoragePermission(Action<bool> wasErrorFunc)
        {
            MainActivity.Instance.GetPickFilePermission(wasErrorFunc);
        }
    }
}

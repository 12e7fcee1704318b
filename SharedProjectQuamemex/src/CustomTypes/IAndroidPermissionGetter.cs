/*
 * Platform hook that asks for permissions and reports failure through callbacks.
 */
using System;

namespace SharedProjectQuamemex.CustomTypes
{
    public interface IAndroidPermissionGetter
    {
        void GetGooglePlayPermission(Action<bool> wasGooglePlayError);

        void GetExternalStoragePermission(Action<bool> wasErrorFunc);
    }
}

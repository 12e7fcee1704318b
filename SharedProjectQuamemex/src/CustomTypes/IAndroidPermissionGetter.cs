using System;

namespace SharedProjectQuamemex.CustomTypes
{
    public interface IAndroidPermissionGetter
    {
        void GetGooglePlayPermision(Action<bool> wasGooglePlayError);

        void GetExternalStoragePermision(Action<bool> wasErrorFunc);
    }
}

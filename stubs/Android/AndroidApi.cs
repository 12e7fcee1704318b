// Stand-in for the Android API members the head calls (Mono.Android is not available here). The
// permission answer, the SDK level and the screen size are settings of the stand-in.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Xamarin.Forms.Platform.Android;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        Q = 29
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>Setting: the API level the device reports.</summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Q;
        }
    }
}

namespace Android.Util
{
    /// <summary>Setting: the screen size in pixels and its density (pixels per unit).</summary>
    public class DisplayMetrics
    {
        public float Density { get; set; } = 3f;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public static Resources System { get; } = new Resources();
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }
}

namespace Android.Content
{
    public abstract class Context
    {
        /// <summary>
        /// Setting: how the user answers every permission request. An answer once given stays, so
        /// CheckSelfPermission reports it too.
        /// </summary>
        public static Permission PermissionAnswer { get; set; } = Permission.Granted;

        public Permission CheckSelfPermission(string permission)
        {
            return PermissionAnswer;
        }

        /// <summary>Like an explicit intent: the system launches the activity after the current message.</summary>
        public void StartActivity(Type activityType)
        {
            HeadlessPlatform.BeginInvoke(() => global::Android.App.Activity.Launch(activityType));
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Activity : Context
    {
        private bool _superCalled;

        /// <summary>
        /// What the system does to start an activity: creates it, then OnCreate and OnStart. Like
        /// Android, it fails when an override does not call through to the base method.
        /// </summary>
        public static void Launch(Type activityType)
        {
            // As on Xamarin.Android, the app's MyDocuments folder is its home: here $HOME (.NET on
            // Linux would take $HOME/Documents, and "" while that does not exist).
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Environment.GetEnvironmentVariable("HOME"));
            var activity = (Activity)Activator.CreateInstance(activityType);
            activity.Step(() => activity.OnCreate(null), nameof(OnCreate));
            activity.Step(activity.OnStart, nameof(OnStart));
        }

        private void Step(Action step, string name)
        {
            _superCalled = false;
            step();
            if (!_superCalled)
            {
                throw new InvalidOperationException(GetType().Name + " did not call through to base." + name);
            }
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            _superCalled = true;
        }

        protected virtual void OnStart()
        {
            _superCalled = true;
        }

        /// <summary>The user answers with PermissionAnswer; the result arrives on the main thread.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = Array.ConvertAll(permissions, p => PermissionAnswer);
            HeadlessPlatform.BeginInvoke(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}

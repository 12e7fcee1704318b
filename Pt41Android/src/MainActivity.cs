/*
 * Hosts the Xamarin.Forms app and runs the storage permission flow. OnCreate loads the shared app
 * and then publishes itself as Instance, which the dependency-service helper calls into.
 * GetPickFilePermission stores the caller's callback and then either answers at once or asks
 * Android, whose answer arrives later in OnRequestPermissionsResult and is relayed through that
 * stored callback.
 */
using System;
using System.Timers;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using SharedProjectQuamemex.CustomTypes;
using Xamarin.Forms.Platform.Android;

namespace Pt41Android
{
	[Activity(
		Theme = "@style/MainTheme",
		MainLauncher = false,
		ScreenOrientation = ScreenOrientation.Portrait)]
	public class MainActivity : FormsAppCompatActivity
	{
	    public static MainActivity Instance;
	    /// <summary>
	    /// Holds the callback between a request and its asynchronous result; a newer request
	    /// replaces it.
	    /// </summary>
	    private Action<bool> _wasErrorFunc;
	    private const int RequestReadFileId = 1;
        protected override void OnCreate(Bundle bundle)
		{
			TabLayoutResource = Resource.Layout.Tabbar;
			ToolbarResource = Resource.Layout.Toolbar;

		    base.OnCreate(bundle);
			
			global::Xamarin.Forms.Forms.Init(this, bundle);

		    LoadApplication(new Pt41Lib.App());
		    Instance = this;
        }



	    public void GetPickFilePermission(Action<bool> wasErrorFunc)
	    {
            // Below API 23, permissions are granted at install time, so success is reported
            // without asking.
            if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.M)
	        {
	            wasErrorFunc(false);
	            return;
	        }

	        _wasErrorFunc = wasErrorFunc;

            if (Instance.CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) == Android.Content.PM.Permission.Granted)
            {
                _wasErrorFunc?.Invoke(false);
                return;
            }

            RequestPermissions(new string[]
            {
                Android.Manifest.Permission.ReadExternalStorage,
                Android.Manifest.Permission.WriteExternalStorage
            }, RequestReadFileId);

	    }



	    public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
	    {
	        if (requestCode == RequestReadFileId)
	        {
	            // Only the first result, the read permission, decides the outcome; a null or empty
	            // array counts as failure.
	            if (grantResults != null && grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
	            {
                    _wasErrorFunc?.Invoke(false);
	                return;
	            }

	            _wasErrorFunc?.Invoke(true);
            }
        }
	}

    
}

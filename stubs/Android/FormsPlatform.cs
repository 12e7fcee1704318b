// Stand-in for Xamarin.Forms.Platform.Android (not served): FormsAppCompatActivity and
// Forms.Init, which here start the headless platform instead of Android renderers.
using Android.Content;
using Android.OS;
using Android.App;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            HeadlessPlatform.Init();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        private Application _application;

        // Android inflates these layouts for the tab bar and the toolbar; headless, nothing is drawn.
        public int TabLayoutResource { get; set; }
        public int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            _application = application;
            HeadlessPlatform.Show(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            _application?.SendStart();
        }
    }
}

using Android.App;
using Android.OS;

namespace Pt41Android
{
    // MainActivity is not a launcher (MainLauncher = false), so this one starts it.
    [Activity(MainLauncher = true)]
    public class LauncherActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(typeof(MainActivity));
        }
    }
}

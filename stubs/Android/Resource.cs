// Stand-in for the Resource class the Android build generates for the head from
// Pt41Android/Resources (no android.jar is to be had here for aapt): the ids that aapt gives
// those files (type 1 attr, 2 layout, 3 style; names in alphabetical order).
namespace Pt41Android
{
    public partial class Resource
    {
        public static class Layout
        {
            public const int Tabbar = 0x7f020000;
            public const int Toolbar = 0x7f020001;
        }
    }
}

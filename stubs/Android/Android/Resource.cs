// Stand-in for the framework's resource ids (Android.Resource) and permission names
// (Android.Manifest) of Mono.Android, with the framework's values.
namespace Android
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int Content = 0x01020002;
            public const int Home = 0x0102002c;
        }

        public partial class Attribute
        {
            public const int AlertDialogIcon = 0x01010355;
            public const int ListPreferredItemHeight = 0x0101004d;
            public const int PopupMenuStyle = 0x01010300;
            public const int PopupWindowStyle = 0x01010076;
            public const int SelectableItemBackground = 0x0101030e;
        }
    }

    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
        }
    }
}

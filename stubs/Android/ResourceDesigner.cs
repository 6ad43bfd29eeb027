// Stands in for the Android host: the resource designer assembly that the .NET Android build
// generates from the app's resources (_Microsoft.Android.Resource.Designer). The projects' own
// Resource classes derive from these. Ids follow aapt2's 0x7fTTNNNN layout.
namespace _Microsoft.Android.Resource.Designer
{
    public class ResourceConstant
    {
        public class Drawable
        {
            public const int printer = 0x7f080000;
        }
    }

    public class Resource : ResourceConstant
    {
    }
}

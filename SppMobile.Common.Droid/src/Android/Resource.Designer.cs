namespace SppMobile.Common.Android {
    /// <summary>
    /// All resource from AndroidLib
    /// </summary>
    public class Resource : _Microsoft.Android.Resource.Designer.Resource {
    }
}

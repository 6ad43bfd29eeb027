using Evritro.Mobile.Forms.Core.Interfaces;

using Xamarin.Forms;

namespace Evritro.Mobile.SppMobile
{
    /// <summary>
    /// Defines the <see cref="SppMobileApp" />.
    /// </summary>
    public partial class SppMobileApp : Application, IEvritroApplication
    {
    }
}

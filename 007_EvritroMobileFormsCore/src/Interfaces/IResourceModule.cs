using Xamarin.Forms;

namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Supplies a Xamarin.Forms ResourceDictionary from a module.
    /// </summary>
    public interface IResourceModule
    {
        ResourceDictionary Resources { get; }
    }
}

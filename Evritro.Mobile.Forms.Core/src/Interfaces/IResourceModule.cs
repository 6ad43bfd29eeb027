using Microsoft.Maui.Controls;

namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Supplies a MAUI ResourceDictionary from a module.
    /// </summary>
    public interface IResourceModule
    {
        ResourceDictionary Resources { get; }
    }
}

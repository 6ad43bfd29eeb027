using Microsoft.Maui.Controls;

namespace Evritro.Mobile.Forms.Core.Views
{
    /// <summary>
    /// A label whose text the user can select and copy (the PIN and user name of the instruction
    /// screen); the platform makes it selectable, the text properties are the label's.
    /// </summary>
    public class SelectableLabel : Label
    {
    }
}

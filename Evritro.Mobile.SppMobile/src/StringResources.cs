/*
 * Declares an empty class whose only member is a constructor that does nothing.
 */
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile
{
    public class StringResources
    {
        public StringResources()
        {
        }
    }
}

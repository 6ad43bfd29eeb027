/*
 * An empty class whose only member is a parameterless constructor.
 */
using System.Data.Common;
using System.Linq.Expressions;
using System.Resources;
using System.Runtime.CompilerServices;
namespace Evritro.Mobile.SppMobile.SharedResources.COMMON {
    public class StringResources {
		public StringResources() {
		}
	}
}

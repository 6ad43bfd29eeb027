using System;

namespace Evritro.Mobile.Forms.Core.Attributes
{
    /// <summary>
    /// View Attribute
    /// </summary>
    /// <seealso cref="System.Attribute" />
    public class ViewAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewAttribute"/> class.
        /// </summary>
        public ViewAttribute()
        { }
    }
}

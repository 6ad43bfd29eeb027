using System;

namespace Evritro.Mobile.Forms.Core.Attributes
{
    /// <summary>
    /// The View Model Attribute
    /// </summary>
    /// <seealso cref="System.Attribute" />
    public class ViewModelAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelAttribute"/> class.
        /// </summary>
        public ViewModelAttribute()
        { }
    }
}

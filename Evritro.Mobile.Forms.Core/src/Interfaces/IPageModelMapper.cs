using System;

namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Maps PageModel to Page names.
    /// </summary>
    public interface IPageModelMapper
    {
        /// <summary>
        /// Gets the name of the page type.
        /// </summary>
        /// <param name="pageModelType">Type of the page model.</param>
        /// <returns>System.String.</returns>
        string GetPageTypeName(Type pageModelType);
    }
}

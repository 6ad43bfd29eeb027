using System;
using Evritro.Mobile.Forms.Core.Interfaces;

namespace Evritro.Mobile.Forms.Core.Factories
{
    /// <summary>
    /// Maps a view model type to the name of its page by convention: <c>XxxViewModel</c> in a
    /// <c>.ViewModels</c> namespace gives <c>XxxPage</c> in the <c>.Views</c> namespace beside it,
    /// in the same assembly.
    /// </summary>
    /// <seealso cref="Evritro.Mobile.Forms.Core.Interfaces.IPageModelMapper" />
    public class PageModelMapper : IPageModelMapper
    {
        /// <summary>
        /// Gets the assembly-qualified name of the page type.
        /// </summary>
        /// <param name="pageModelType">Type of the page model.</param>
        /// <returns>System.String.</returns>
        public string GetPageTypeName(Type pageModelType)
        {
            var pageNamespace = pageModelType.Namespace?.Replace(".ViewModels", ".Views");
            var pageName = pageModelType.Name.Replace("ViewModel", "Page");

            return $"{pageNamespace}.{pageName}, {pageModelType.Assembly.FullName}";
        }
    }
}

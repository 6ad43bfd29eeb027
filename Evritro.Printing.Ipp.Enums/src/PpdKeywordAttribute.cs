using System;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// The PPD option keyword that matches an IPP enum value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class PpdKeywordAttribute : Attribute
    {
        public PpdKeywordAttribute(string keyword)
        {
            Keyword = keyword;
        }

        /// <summary>
        /// Gets the PPD keyword.
        /// </summary>
        public string Keyword { get; }
    }
}

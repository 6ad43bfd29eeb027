namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// Names of the attributes that belong to each part of an operation.
    /// </summary>
    public static class AttributeCollections
    {
        /// <summary>
        /// Attributes a Print-Job or Send-Document request carries for the document it sends
        /// (RFC 8011 sections 3.2.1.1 and 5.2).
        /// </summary>
        public static class PrintDocumentAttributes
        {
            public static readonly string[] JobOperationAttributes =
            {
                "job-name", "ipp-attribute-fidelity", "document-name", "compression",
                "document-format", "document-natural-language", "job-k-octets", "job-impressions",
                "job-media-sheets"
            };

            public static readonly string[] JobTemplateAttributes =
            {
                "job-priority", "job-hold-until", "job-sheets", "multiple-document-handling",
                "copies", "finishings", "page-ranges", "sides", "number-up",
                "orientation-requested", "media", "printer-resolution", "print-quality",
                "print-color-mode"
            };
        }
    }
}

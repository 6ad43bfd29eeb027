using System;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// Attribute names, tag names and keyword tables of the protocol.
    /// </summary>
    public static class IppConstants
    {
        public const string PrinterIsAcceptingJobs = "printer-is-accepting-jobs";
        public const string PrinterStateReasons = "printer-state-reasons";
        public const string PrinterMakeAndModel = "printer-make-and-model";
        public const string PrinterGeoLocation = "printer-geo-location";
        public const string PrinterLocation = "printer-location";

        /// <summary>
        /// Version used when a message is created without one.
        /// </summary>
        public static readonly Version IppDefaultVersion = new Version(1, 1);

        /// <summary>
        /// Names of the tags, indexed by tag value (0x00 to 0x4A); unassigned values are named by
        /// their number.
        /// </summary>
        public static readonly string[] IppAttributeTagNames =
        {
            "zero", "operation-attributes-tag", "job-attributes-tag", "end-of-attributes-tag",
            "printer-attributes-tag", "unsupported-attributes-tag", "subscription-attributes-tag",
            "event-notification-attributes-tag", "resource-attributes-tag", "document-attributes-tag",
            "system-attributes-tag", "0x0b", "0x0c", "0x0d", "0x0e", "0x0f",
            "unsupported", "default", "unknown", "no-value", "0x14", "not-settable",
            "delete-attribute", "admin-define", "0x18", "0x19", "0x1a", "0x1b", "0x1c", "0x1d",
            "0x1e", "0x1f", "0x20", "integer", "boolean", "enum", "0x24", "0x25", "0x26", "0x27",
            "0x28", "0x29", "0x2a", "0x2b", "0x2c", "0x2d", "0x2e", "0x2f",
            "octetString", "dateTime", "resolution", "rangeOfInteger", "collection",
            "textWithLanguage", "nameWithLanguage", "endCollection", "0x38", "0x39", "0x3a",
            "0x3b", "0x3c", "0x3d", "0x3e", "0x3f", "0x40", "textWithoutLanguage",
            "nameWithoutLanguage", "0x43", "keyword", "uri", "uriScheme", "charset",
            "naturalLanguage", "mimeMediaType", "memberAttrName"
        };

        /// <summary>
        /// job-collation-type keywords, starting at enum value 3.
        /// </summary>
        public static readonly string[] IppJobCollationTypes =
        {
            "uncollated-sheets", "collated-documents", "uncollated-documents"
        };

        /// <summary>
        /// orientation-requested keywords, starting at enum value 3.
        /// </summary>
        public static readonly string[] IppOrientationRequested =
        {
            "portrait", "landscape", "reverse-landscape", "reverse-portrait", "none"
        };

        /// <summary>
        /// print-quality keywords, starting at enum value 3.
        /// </summary>
        public static readonly string[] IppPrintQualities =
        {
            "draft", "normal", "high"
        };

        public static class AttributeNames
        {
            /// <summary>
            /// Attributes whose syntax is 1setOf, so they are sent as a set even with one value.
            /// </summary>
            public static readonly string[] OneSetOf =
            {
                "requested-attributes", "job-state-reasons", "finishings", "page-ranges",
                "printer-state-reasons", "printer-uri-supported", "uri-security-supported",
                "uri-authentication-supported", "ipp-versions-supported", "operations-supported",
                "charset-supported", "generated-natural-language-supported",
                "document-format-supported", "compression-supported", "job-sheets-supported",
                "multiple-document-handling-supported", "finishings-supported", "finishings-default",
                "sides-supported", "number-up-supported", "orientation-requested-supported",
                "media-supported", "media-ready", "printer-resolution-supported",
                "print-quality-supported", "job-hold-until-supported",
                "reference-uri-schemes-supported", "job-creation-attributes-supported",
                "document-creation-attributes-supported", "print-color-mode-supported",
                "identify-actions-supported", "printer-icons", "pdf-versions-supported"
            };
        }
    }
}

using System;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// IPP Attribute Tags
    /// </summary>
    public enum IppAttributeTag
    {
        #region Delimeters

        /// <summary>Tag zero</summary>
		Zero = 0x00,
        /// <summary>No tag: a lookup given this group or tag matches any</summary>
        Unsupported = Zero,
        /// <summary>No tag</summary>
        None = Zero,
        /// <summary>No tag</summary>
        Reserved = Zero,
        /// <summary>Operation Attributes</summary>
        Operation = 0x01,
        /// <summary>Operation Attributes</summary>
        OperationAttributes = Operation,
        /// <summary>Operation Attributes</summary>
        OperationAttributesTag = Operation,
        /// <summary>Operation Attributes</summary>
        OperationAttribute = Operation,
        /// <summary>Job Attributes</summary>
        Job = 0x02,
        /// <summary>Job Attributes</summary>
        JobAttributes = Job,
        /// <summary>Job Attributes</summary>
        JobStatusAttributeGroupTag = Job,
        /// <summary>Job Attributes</summary>
        JobTemplateAttributesTag = Job,
        /// <summary>Job Attributes</summary>
        JobTemplate = Job,
        /// <summary>End of Attributes</summary>
        End = 0x03,
        /// <summary>End of Attributes</summary>
        EndOfAttributes = End,
        /// <summary>Printer Attributes</summary>
        Printer = 0x04,
        /// <summary>Printer Attributes</summary>
        PrinterAttribute = Printer,
        /// <summary>Printer Attributes</summary>
        PrinterAttributes = Printer,
        /// <summary>Printer Attributes</summary>
        PrinterAttributesTag = Printer,
        /// <summary>Printer Attributes</summary>
        PrinterGroup = Printer,
        /// <summary>Unsupported Attributes</summary>
        UnsupportedGroup = 0x05,

        /// <summary>Subscription Attributes</summary>
        Subscription = 0x06,
        /// <summary>Event Notification Attributes</summary>
        EventNotification = 0x07,
        /// <summary>Resource Attributes</summary>
        Resource = 0x08,
        /// <summary>Document Attributes</summary>
        Document = 0x09,

        /// <summary>System Attributes</summary>
        System = 0x0a,
        #endregion

        #region Value Tags

        /// <summary>Unsupported value</summary>
        UnsupportedValue = 0x10,


        /// <summary>Default value</summary>
        Default = 0x11,


        /// <summary>Unknown value</summary>
        Unknown = 0x12,


        /// <summary>No value</summary>
        NoValue = 0x13,


        /// <summary>Reserved out-of-band value</summary>
        ReservedA = 0x14,


        /// <summary>NotSettable value</summary>
        NotSettable = 0x15,


        /// <summary>DeleteAttribute value</summary>
        DeleteAttribute = 0x16,


        /// <summary>AdminDefined value</summary>
        AdminDefined = 0x17,


        /// <summary>Reserved out-of-band value</summary>
        ReservedB = 0x18,
        #endregion

        #region Simple Types

        /// <summary>Integer</summary>
        Integer = 0x21,


        /// <summary>Boolean</summary>
        Boolean = 0x22,

        /// <summary>Enumeration</summary>
        Enum = 0x23,

        /// <summary>OctetString with unspecified format</summary>
        OctetString = 0x30,


        /// <summary>Date and time</summary>
        DateTime = Date,

		/// <summary>Date/Time</summary>
		Date = 0x31,

        /// <summary>Resolution</summary>
        Resolution = 0x32,

        /// <summary>Range of integers</summary>
        Range = 0x33,

        /// <summary>rangeOfInteger</summary>
        RangeOfInteger = 0x33,

        /// <summary>Beginning of a collection value</summary>
        BeginCollection = 0x34,

        /// <summary>Beginning of a collection value</summary>
        BegCollection = BeginCollection,

        /// <summary>Collection</summary>
        Collection = BeginCollection,

        /// <summary>Textual-string and otherattributes</summary>
        TextWithLanguage = 0x35,

        /// <summary>Name and other attributes</summary>
        NameWithLanguage = 0x36,

        /// <summary>End of a collection value</summary>
        EndCollection = 0x37,

		#endregion

		#region Strings

		/// <summary>Text</summary>
		Text = 0x41,

		/// <summary>Text without language</summary>
		TextWithoutLanguage = Text,

		/// <summary>Name</summary>
		Name = 0x42,

		/// <summary>Name without language</summary>
		NameWithoutLanguage = Name,

		/// <summary>Reserved string</summary>
		ReservedString = 0x43,

		/// <summary>Keyword</summary>
		Keyword = 0x44,

		/// <summary>URI</summary>
		Uri = 0x45,

		/// <summary>Uri Schema</summary>
		UriScheme = 0x46,

		/// <summary>Character Set</summary>
		Charset = 0x47,

		/// <summary>Language</summary>
		Language = 0x48,

		/// <summary>Natural Language</summary>
		NaturalLanguage = 0x48,

		/// <summary>Mime type</summary>
		Mimetype = 0x49,

		/// <summary>Mime Media Type</summary>
		MimeMediaType = 0x49,

		/// <summary>memberAttrName</summary>
		MemberName = 0x4A,

		/// <summary>memberAttrName</summary>
		MemberAttrName = MemberName,

		/// <summary>extended</summary>
		Extension = 0x7F,
        #endregion

        #region CUPS Extension

        /// <summary>Extended Attribute</summary>
        CupsMask = 0x7FFFFFFF,

        /// <summary>Const</summary>
        CupsConst = -2147483648,

        /// <summary>Invalid</summary>
        CupsInvalid = -1

        #endregion
    }
}

using System;
using System.IO;
using Evritro.Printing.Ipp.Attribute;

namespace Evritro.Printing.Ipp.Message
{
    /// <summary>
    /// What requests and responses share: version, request id, attributes and the data that
    /// follows them.
    /// </summary>
    public interface IIppMessage
    {
        IppAttributeCollection Attributes { get; set; }
        Version Version { get; set; }
        int RequestId { get; set; }
        Stream Data { get; set; }
    }
}

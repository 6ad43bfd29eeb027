/*
 * Response message. The request-based constructor copies Version and RequestId so the reply
 * matches its request and starts at SuccessfulOk; the parameterless constructor leaves all of
 * these at their defaults.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Evritro.Printing.Ipp.Attribute;

namespace Evritro.Printing.Ipp.Message
{
    public class IppResponseMessage : IIppMessage
    {
        public IppResponseMessage()
        {
        }
        
        public IppResponseMessage(IppRequestMessage request)
        {
            Version = request.Version;
            RequestId = request.RequestId;
            StatusCode = IppStatusCode.SuccessfulOk;
        }
        
        public virtual IppAttributeCollection Attributes { get; set; } = new IppAttributeCollection();
        public virtual Version Version { get; set; }
        public virtual IppStatusCode StatusCode { get; set; }
        public virtual int RequestId { get; set; }
        public virtual Stream Data { get; set; }
        public virtual Func<Stream, Task> WriteResponseData { get; set; }

        /// <summary>
        /// Success is a numeric status from 0 through 7 inclusive; for example 7 counts as success,
        /// while 8 or 0x0400 does not.
        /// </summary>
        public virtual bool IsSuccessStatusCode => (int) StatusCode >= 0 && (int) StatusCode <= 7;
    }
}

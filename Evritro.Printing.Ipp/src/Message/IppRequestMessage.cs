/*
 * Request message holding version, operation, request id, attributes and optional data. Request
 * ids come by default from a static counter shared by all instances. Create adds charset "utf-8"
 * and language "en" through extension methods, which the parameterless constructor does not do.
 */
using System;
using System.Threading;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Extensions;

namespace Evritro.Printing.Ipp.Message
{
    public class IppRequestMessage : IIppMessage
    {
        public IppRequestMessage() : this(IppConstants.IppDefaultVersion, default(IppOperation))
        {
        }
        
        /// <summary>
        /// Static, so automatic ids keep rising across every request built through these
        /// constructors; the first automatic id is 1, the next 2.
        /// </summary>
        private static readonly IppRequestId _ippRequestId = new IppRequestId();
        
        private class IppRequestId
        {
            private int _counter = 0;

            public int Value()
            {
                // Interlocked.Increment keeps concurrent constructors from getting the same id.
                // After int.MaxValue the counter wraps to int.MinValue.
                return Interlocked.Increment(ref _counter);
            }
        }
        
        public virtual IppAttributeCollection Attributes { get; set; } = new IppAttributeCollection();

        private IppRequestMessage(Version version, IppOperation operationId, int requestId = -1)
        {
            Version = version ?? IppConstants.IppDefaultVersion;
            OperationId = operationId;
            // -1 is the "assign automatically" sentinel, so -1 itself can never be stored through
            // this constructor.
            RequestId = requestId == -1 ? _ippRequestId.Value() : requestId;
        }

        public virtual Version Version { get; set; }
        public virtual IppOperation OperationId { get; set; }
        public virtual int RequestId { get; set; }
        public virtual System.IO.Stream Data { get; set; }

        public static IppRequestMessage Create(
            Version version,
            IppOperation operationId,
            int requestId = -1
        ) => (new IppRequestMessage(version, operationId, requestId)).WithCharSet("utf-8").WithLanguage("en");
    }
}

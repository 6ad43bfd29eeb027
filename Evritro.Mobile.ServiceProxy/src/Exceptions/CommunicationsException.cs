namespace Evritro.Mobile.ServiceProxy.Exceptions
{
    /// <summary>
    /// A call that got no usable answer from the service: a timeout, a lost connection or an error
    /// body that could not be read. The cause, when there is one, is the inner exception.
    /// </summary>
    public class CommunicationsException : Exception
    {
        public CommunicationsException(string message) : base(message) { }

        public CommunicationsException(string message, Exception? inner) : base(message, inner) { }
    }
}

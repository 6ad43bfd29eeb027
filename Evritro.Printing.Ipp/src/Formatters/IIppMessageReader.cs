using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.Formatters
{
    /// <summary>
    /// 用于将对象或集合从 IPP 格式转换为特定类型。<see cref="ReadAsync"/>
    /// 用于以一种类型读取 <see cref="Stream"/> 的数据。
    /// </summary>
    /// <typeparam name="TMessage">读取器类型的对象或集合元素的类型。</typeparam>
    public interface IIppMessageReader<TMessage> where TMessage : IIppMessage
    {
        /// <summary>
        /// 获取 Ipp 消息类型。
        /// </summary>
        string MediaType { get; }
        /// <summary>
        /// Reads one message from the stream. Cancellation is passed through the token.
        /// </summary>
        Task<TMessage> ReadAsync(Stream stream, CancellationToken cancellationToken = default);
    }
}

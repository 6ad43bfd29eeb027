using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.Formatters
{
    /// <summary>
    /// 用于将对象或集合转换为 IPP 格式。<see cref="WriteAsync"/>
    /// 用于将数据写入 <see cref="Stream"/>。
    /// </summary>
    /// <typeparam name="TMessage">输入对象或集合元素的类型。</typeparam>
    public interface IIppMessageWriter<in TMessage> where TMessage : IIppMessage
    {
        /// <summary>
        /// The media type of the messages this writer produces.
        /// </summary>
        string MediaType { get; }
        Task WriteAsync(Stream stream, TMessage message, CancellationToken cancellationToken = default);
    }
}

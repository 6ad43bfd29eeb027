using System;

namespace Evritro.Printing.Ipp.Attribute
{
    /// <summary>
    /// A single attribute value. It can be cloned, so a copy can be changed without affecting the
    /// original.
    /// </summary>
    public interface IIppAttributeValue : ICloneable
    {
        /// <summary>
        /// 获取此值的标签。
        /// </summary>
        IppAttributeTag Tag { get; }
        /// <summary>
        /// 将值序列化为可打印的字符串。
        /// </summary>
        /// <returns>值的字符串表示</returns>
        string ToString();
    }
}

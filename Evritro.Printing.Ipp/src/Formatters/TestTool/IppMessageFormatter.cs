/*
 * Base for the test-tool formatters, writing a message's attributes as UTF-8 text with one line
 * per attribute. Each line is the attribute's own ToString with a two-space indent, and attributes
 * that share a group tag are kept together. Subclasses supply MediaType and call
 * WriteAttributesAsync from their writers.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Evritro.Printing.Ipp.Attribute;

namespace Evritro.Printing.Ipp.Formatters.TestTool
{
    public abstract class IppMessageFormatter
    {
        public abstract string MediaType { get;} 
        
        protected static async Task WriteAttributesAsync(Stream stream, IppAttributeCollection collection, CancellationToken cancellationToken = default)
        {
            // No byte-order mark is written. leaveOpen is true, so disposing the writer flushes
            // the text but leaves the caller's stream open.
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false), 4096, true))
            {
                // GroupBy orders groups by the first appearance of each tag and keeps attribute
                // order within a group, so tags A, B, A print as A, A, B.
                foreach (var group in collection.GroupBy(a => a.GroupTag))
                {
                    foreach (var attribute in group)
                    {
                        await WriteAttributeAsync(writer, attribute, cancellationToken, "  ");
                    }
                }
            }
        }

        private static async Task WriteAttributeAsync(StreamWriter stream, IppAttribute attribute, CancellationToken cancellationToken, string indent = "")
        {
            await stream.WriteLineAsync(attribute.ToString(indent));
        }
    }
}

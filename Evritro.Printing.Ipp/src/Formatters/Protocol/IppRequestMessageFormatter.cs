namespace Evritro.Printing.Ipp.Formatters.Protocol
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Threading;
	using System.Threading.Tasks;

	using Attribute;
	using Attribute.Extensions;
	using Extensions;

	using Message;

	using Types;

	/// <summary>Represents an IPP request message reader/writer.</summary>
	public class IppRequestMessageFormatter : IppMessageFormatter, IIppMessageReader<IppRequestMessage>, IIppMessageWriter<IppRequestMessage>
	{
		/// <summary>Initialises a new instance of the <see cref="IppRequestMessageFormatter" /> class.</summary>
		public IppRequestMessageFormatter() { }

		/// <inheritdoc />
		public override string MediaType { get; } = "application/ipp";

		/// <inheritdoc />
		public async Task<IppRequestMessage> ReadAsync(Stream stream, CancellationToken cancellationToken = default)
		{
			using(var reader = new BinaryReaderAsync(stream, new UTF8Encoding(), true))
			{
				var requestMessage = new IppRequestMessage
				                     {
					                     Version   =   await reader.ReadVersionAsync(cancellationToken),
					                     OperationId = (IppOperation)await reader.ReadInt16Async(cancellationToken),
					                     RequestId =   await reader.ReadInt32Async(cancellationToken)
				                     };
				var groupTag         = IppAttributeTag.Unsupported;
				var lastAttribute    = default(IppAttribute);
				var maxSizeSupported = true;
				var tag              = (IppAttributeTag)await reader.ReadByteAsync(cancellationToken);
				while(tag != IppAttributeTag.EndOfAttributes)
				{
					if(tag.IsGroup())
					{
						// Tag is group tag, not required by Parser but need to store for when we create the attribute
						groupTag      = tag;
						lastAttribute = null;
						// Need groups to know where they start in stream - so add a group marker attribute
						tag = (IppAttributeTag)await reader.ReadByteAsync(cancellationToken);
						if(tag.IsGroup())
						{
							requestMessage.Attributes.Add(new IppAttribute(groupTag));
							continue;
						}
					}

					if(tag == IppAttributeTag.MemberAttrName)
					{
						// Special case for member-attribute-name as it is nested inside 
						//  member-attribute-value attribute - read the next tag and read
						// the attribute without a group
						tag = (IppAttributeTag)await reader.ReadByteAsync(cancellationToken);
						await IppMessageFormatter.ReadAttributeAsync(requestMessage.Attributes, null, IppAttributeTag.Unsupported, tag, reader, cancellationToken);
					}
					else
					{
						var attribute = await IppMessageFormatter.ReadAttributeAsync(requestMessage.Attributes, lastAttribute, groupTag, tag, reader, cancellationToken);
						lastAttribute = attribute;
					}

					tag = (IppAttributeTag)await reader.ReadByteAsync(cancellationToken);

					try
					{
						if(maxSizeSupported && stream.Position > this.MaxIppMessageSize)
						{
							throw new IppRequestMessageFormatterException(requestMessage, IppStatusCode.ClientErrorRequestValueTooLong, "IPP request message exceeded maximum allowed size")
							      {
								      Allowed = this.MaxIppMessageSize,
								      Consumed = stream.Position
							      };
						}
					}
					catch(NotSupportedException)
					{
						maxSizeSupported = false;
					}
				}

				return requestMessage;
			}
		}

		/// <summary>Reads an IPP attribute collection from a stream.</summary>
		/// <param name="reader">The IPP message stream reader.</param>
		/// <param name="collection">The <see cref="IppAttributeCollection" /> the attributes are read into.</param>
		/// <param name="cancellationToken">The <see cref="CancellationToken" />.</param>
		public async Task<IppAttributeCollection> ReadAsync(BinaryReaderAsync reader, IppAttributeCollection collection, CancellationToken cancellationToken = default)
		{
			var groupTag      = IppAttributeTag.Unsupported;
			var lastAttribute = default(IppAttribute);
			var maxSizeSupported = true;
			var tag = (IppAttributeTag)await reader.ReadByteAsync(cancellationToken);
			while(tag != IppAttributeTag.EndOfAttributes)
			{
				if(tag.IsGroup())
				{
					// Tag is group tag, not required by Parser but need to store for when we create the attribute
					groupTag      = tag;
					lastAttribute = null;
					tag = (IppAttributeTag)await reader.ReadByteAsync(cancellationToken);
					if(tag.IsGroup())
					{
						collection.Add(new IppAttribute(groupTag));
						continue;
					}
				}

				if(tag == IppAttributeTag.MemberAttrName)
				{
					tag = (IppAttributeTag)await reader.ReadByteAsync(cancellationToken);
					await IppMessageFormatter.ReadAttributeAsync(collection, null, IppAttributeTag.Unsupported, tag, reader, cancellationToken);
				}
				else
				{
					var attribute = await IppMessageFormatter.ReadAttributeAsync(collection, lastAttribute, groupTag, tag, reader, cancellationToken);
					lastAttribute = attribute;
				}

				tag = (IppAttributeTag)await reader.ReadByteAsync(cancellationToken);

				try
				{
					if(maxSizeSupported && reader.BaseStream.Position > this.MaxIppMessageSize)
					{
						throw new EndOfStreamException($"IPP request message exceeded maximum allowed size");
					}
				}
				catch(NotSupportedException)
				{
					maxSizeSupported = false;
				}
			}

			return collection;
		}

		/// <inheritdoc />
		public async Task WriteAsync(Stream stream, IppRequestMessage message, CancellationToken cancellationToken = default)
		{
			using(var memory = new MemoryStream())
			{
				using(var writer = new BinaryWriterAsync(memory, new UTF8Encoding(), true))
				{
					await writer.WriteVersionAsync(message.Version, cancellationToken);
					await writer.WriteAsync((short)message.OperationId, cancellationToken);
					await writer.WriteAsync(message.RequestId, cancellationToken);
				}

				var groups = from a in message.Attributes group a by a.GroupTag;
				foreach(var group in groups)
				{
					await memory.WriteByteAsync((byte)group.Key, cancellationToken);
					foreach(var attribute in group)
					{
						await IppMessageFormatter.WriteAttributeAsync(memory, attribute, cancellationToken);
					}
				}

				await memory.WriteByteAsync((byte)IppAttributeTag.EndOfAttributes, cancellationToken);
				memory.Position = 0;
				await memory.CopyToAsync(stream);
			}

			if(message.Data != null)
			{
				// The document stays open and, where it can seek, goes back to where it started,
				// also when the send fails part way, so a retried request sends it again whole.
				var position = message.Data.CanSeek ? message.Data.Position : 0;
				try
				{
					await message.Data.CopyToAsync(stream);
				}
				finally
				{
					if(message.Data.CanSeek)
						message.Data.Position = position;
				}
			}
		}

		/// <summary>Writes an IPP attribute collection to a stream.</summary>
		/// <param name="stream">The <see cref="Stream" />.</param>
		/// <param name="collection">The <see cref="IppAttributeCollection" /> being written.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public async Task WriteAsync(Stream stream, IppAttributeCollection collection, CancellationToken cancellationToken = default)
		{
			var groups = from a in collection group a by a.GroupTag;
			foreach(var group in groups)
			{
				await stream.WriteByteAsync((byte)group.Key, cancellationToken);
				foreach(var attribute in group)
				{
					await IppMessageFormatter.WriteAttributeAsync(stream, attribute, cancellationToken);
				}
			}

			await stream.WriteByteAsync((byte)IppAttributeTag.EndOfAttributes, cancellationToken);
		}
	}
}

// Stands in for MiniMessagePack: packs the request map and unpacks the server's answer, handing on
// to the MessagePack package's reader and writer. Unpack reads the first object only: integers
// become long, floats double, str string, bin byte[], arrays List<object>, maps
// Dictionary<string,object> (entries with non-string keys dropped), nil and ext null.
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using MessagePack;

namespace MiniMessagePack
{
	public class MiniMessagePacker
	{
		public byte[] Pack(Dictionary<string, string> map)
		{
			ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
			MessagePackWriter writer = new MessagePackWriter(buffer);
			writer.WriteMapHeader(map.Count);
			foreach (KeyValuePair<string, string> pair in map) {
				writer.Write(pair.Key);
				writer.Write(pair.Value);
			}
			writer.Flush();
			return buffer.WrittenSpan.ToArray();
		}

		// Throws FormatException when the data is truncated or not MessagePack.
		public object Unpack(byte[] data)
		{
			MessagePackReader reader = new MessagePackReader(new ReadOnlyMemory<byte>(data));
			try {
				return Read(ref reader);
			} catch (EndOfStreamException e) {
				throw new FormatException("truncated MessagePack data", e);
			} catch (MessagePackSerializationException e) {
				throw new FormatException("invalid MessagePack data", e);
			}
		}

		static object Read(ref MessagePackReader reader)
		{
			switch (reader.NextMessagePackType) {
			case MessagePackType.Integer:
				if (reader.NextCode == MessagePackCode.UInt64) return unchecked((long)reader.ReadUInt64());
				return reader.ReadInt64();
			case MessagePackType.Float:
				return reader.ReadDouble();
			case MessagePackType.String:
				return reader.ReadString();
			case MessagePackType.Binary:
				return reader.ReadBytes().Value.ToArray();
			case MessagePackType.Boolean:
				return reader.ReadBoolean();
			case MessagePackType.Nil:
				reader.ReadNil();
				return null;
			case MessagePackType.Array:
				int count = reader.ReadArrayHeader();
				List<object> list = new List<object>(count);
				for (int i = 0; i < count; i++) list.Add(Read(ref reader));
				return list;
			case MessagePackType.Map:
				int pairs = reader.ReadMapHeader();
				Dictionary<string, object> map = new Dictionary<string, object>(pairs);
				for (int i = 0; i < pairs; i++) {
					string key = reader.NextMessagePackType == MessagePackType.String ? reader.ReadString() : null;
					if (key == null) reader.Skip();
					object value = Read(ref reader);
					if (key != null) map[key] = value;
				}
				return map;
			case MessagePackType.Extension:
				reader.Skip();
				return null;
			default:
				throw new FormatException("invalid MessagePack code " + reader.NextCode);
			}
		}
	}
}

// Stand-in for Photon PUN (not the real library): ExitGames.Client.Photon.Protocol, the byte encoding of values
// (big-endian numbers written into a caller's buffer, and the encoding of RPC arguments).
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon
{
	public static class Protocol
	{
		public static void Serialize(int value, byte[] target, ref int targetOffset)
		{
			BinaryPrimitives.WriteInt32BigEndian(target.AsSpan(targetOffset, 4), value);
			targetOffset += 4;
		}

		public static void Serialize(float value, byte[] target, ref int targetOffset)
		{
			BinaryPrimitives.WriteSingleBigEndian(target.AsSpan(targetOffset, 4), value);
			targetOffset += 4;
		}

		public static void Deserialize(out int value, byte[] source, ref int offset)
		{
			value = BinaryPrimitives.ReadInt32BigEndian(source.AsSpan(offset, 4));
			offset += 4;
		}

		public static void Deserialize(out float value, byte[] source, ref int offset)
		{
			value = BinaryPrimitives.ReadSingleBigEndian(source.AsSpan(offset, 4));
			offset += 4;
		}

		// Type codes of the values RPC arguments are made of.
		const byte NullCode = 0, BoolCode = 1, IntCode = 2, LongCode = 3, FloatCode = 4, DoubleCode = 5, StringCode = 6, BytesCode = 7, ArrayCode = 8;

		/// <summary>Encodes one value (null, bool, int, long, float, double, string, byte[] or object[] of these).</summary>
		internal static byte[] Serialize(object value)
		{
			MemoryStream stream = new MemoryStream();
			Write(stream, value);
			return stream.ToArray();
		}

		/// <summary>Decodes what <see cref="Serialize(object)"/> wrote.</summary>
		internal static object Deserialize(byte[] data)
		{
			int offset = 0;
			return Read(data, ref offset);
		}

		static void Write(MemoryStream stream, object value)
		{
			Span<byte> buffer = stackalloc byte[8];
			switch (value) {
				case null:
					stream.WriteByte(NullCode);
					break;
				case bool b:
					stream.WriteByte(BoolCode);
					stream.WriteByte(b ? (byte)1 : (byte)0);
					break;
				case int i:
					stream.WriteByte(IntCode);
					BinaryPrimitives.WriteInt32BigEndian(buffer, i);
					stream.Write(buffer.Slice(0, 4));
					break;
				case long l:
					stream.WriteByte(LongCode);
					BinaryPrimitives.WriteInt64BigEndian(buffer, l);
					stream.Write(buffer);
					break;
				case float f:
					stream.WriteByte(FloatCode);
					BinaryPrimitives.WriteSingleBigEndian(buffer, f);
					stream.Write(buffer.Slice(0, 4));
					break;
				case double d:
					stream.WriteByte(DoubleCode);
					BinaryPrimitives.WriteDoubleBigEndian(buffer, d);
					stream.Write(buffer);
					break;
				case string s:
					stream.WriteByte(StringCode);
					WriteBytes(stream, Encoding.UTF8.GetBytes(s));
					break;
				case byte[] bytes:
					stream.WriteByte(BytesCode);
					WriteBytes(stream, bytes);
					break;
				case object[] array:
					stream.WriteByte(ArrayCode);
					BinaryPrimitives.WriteInt32BigEndian(buffer, array.Length);
					stream.Write(buffer.Slice(0, 4));
					foreach (object item in array) {
						Write(stream, item);
					}
					break;
				default:
					// Any type not listed above throws here. Photon's own Protocol.Serialize is
					// public and also takes types such as byte, short and Hashtable. The type
					// codes written by this stub are its own.
					throw new ArgumentException("cannot serialize a value of type " + value.GetType());
			}
		}

		static void WriteBytes(MemoryStream stream, byte[] bytes)
		{
			Span<byte> length = stackalloc byte[4];
			BinaryPrimitives.WriteInt32BigEndian(length, bytes.Length);
			stream.Write(length);
			stream.Write(bytes, 0, bytes.Length);
		}

		static object Read(byte[] data, ref int offset)
		{
			byte code = data[offset++];
			switch (code) {
				case NullCode:
					return null;
				case BoolCode:
					return data[offset++] != 0;
				case IntCode: {
					int value;
					Deserialize(out value, data, ref offset);
					return value;
				}
				case LongCode: {
					long value = BinaryPrimitives.ReadInt64BigEndian(data.AsSpan(offset, 8));
					offset += 8;
					return value;
				}
				case FloatCode: {
					float value;
					Deserialize(out value, data, ref offset);
					return value;
				}
				case DoubleCode: {
					double value = BinaryPrimitives.ReadDoubleBigEndian(data.AsSpan(offset, 8));
					offset += 8;
					return value;
				}
				case StringCode:
					return Encoding.UTF8.GetString(ReadBytes(data, ref offset));
				case BytesCode:
					return ReadBytes(data, ref offset);
				case ArrayCode: {
					int count;
					Deserialize(out count, data, ref offset);
					object[] array = new object[count];
					for (int i = 0; i < count; i++) {
						array[i] = Read(data, ref offset);
					}
					return array;
				}
				default:
					throw new InvalidDataException("unknown type code " + code);
			}
		}

		static byte[] ReadBytes(byte[] data, ref int offset)
		{
			int length;
			Deserialize(out length, data, ref offset);
			byte[] bytes = data.AsSpan(offset, length).ToArray();
			offset += length;
			return bytes;
		}
	}
}

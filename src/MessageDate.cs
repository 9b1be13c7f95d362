// One network packet. Wire frame, little-endian, a 16-byte head then the body:
//   0 u16 body length (= MessageSize) | 2 u16 cmd | 4 u16 scmd | 6 u16 0 | 8 i32 uid | 12 i32 token | 16 body
// MessageValue holds the body only; WriteDate appends at MessageSize, Read* advance a read cursor from 0.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class MessageDate
{
	public const int HeadSize = 16;
	public ushort MessageCmd;
	public ushort MessageSCmd;
	/// <summary>
	/// Body bytes written so far; also the wire length field, so its range is 0 to 65535.
	/// </summary>
	public ushort MessageSize;
	public int MessageUid;
	public int MessageToken;
	public byte[] MessageValue = new byte[0];
	/// <summary>
	/// Read cursor into MessageValue; InitMessageHead resets it, writes do not.
	/// </summary>
	private int readPos;

	public void InitMessageHead(ushort cmd, ushort scmd, int bufferSize, int uid, int token)
	{
		MessageCmd = cmd;
		MessageSCmd = scmd;
		MessageUid = uid;
		MessageToken = token;
		// bufferSize is only the starting capacity, since Append grows the array as needed.
		MessageValue = new byte[bufferSize];
		MessageSize = 0;
		readPos = 0;
	}

	private Span<byte> Append(int n)
	{
		// Growth at least doubles the array; for example, a 16-byte array holding 14 bytes grows
		// to 32 for a 4-byte write.
		if (MessageSize + n > MessageValue.Length) Array.Resize(ref MessageValue, Math.Max(MessageSize + n, MessageValue.Length * 2));
		Span<byte> s = MessageValue.AsSpan(MessageSize, n);
		MessageSize += (ushort)n;
		return s;
	}

	public void WriteDate(byte v) { Append(1)[0] = v; }
	public void WriteDate(short v) { BinaryPrimitives.WriteInt16LittleEndian(Append(2), v); }
	public void WriteDate(int v) { BinaryPrimitives.WriteInt32LittleEndian(Append(4), v); }
	public void WriteDate(long v) { BinaryPrimitives.WriteInt64LittleEndian(Append(8), v); }
	public void WriteDate(byte[] v) { v.CopyTo(Append(v.Length)); }
	public void WriteDate(string s, int len)
	{
		byte[] b = Encoding.UTF8.GetBytes(s);
		// Always reserves len bytes: longer text is cut at len bytes, possibly mid-character, and
		// shorter text leaves the rest of the field zero.
		b.AsSpan(0, Math.Min(len, b.Length)).CopyTo(Append(len));
	}

	private ReadOnlySpan<byte> Take(int n)
	{
		// AsSpan throws ArgumentOutOfRangeException if fewer than n bytes remain in the array.
		ReadOnlySpan<byte> s = MessageValue.AsSpan(readPos, n);
		readPos += n;
		return s;
	}

	public byte ReadByte() { return Take(1)[0]; }
	public short ReadInt16() { return BinaryPrimitives.ReadInt16LittleEndian(Take(2)); }
	public int ReadInt32() { return BinaryPrimitives.ReadInt32LittleEndian(Take(4)); }
	public long ReadInt64() { return BinaryPrimitives.ReadInt64LittleEndian(Take(8)); }
	public ulong ReadUInt64() { return BinaryPrimitives.ReadUInt64LittleEndian(Take(8)); }
	public string ReadUTf8String(int len)
	{
		ReadOnlySpan<byte> s = Take(len);
		// The field is fixed-width; the text ends at the first zero byte, or fills the whole width
		// if there is none.
		int end = s.IndexOf((byte)0);
		return Encoding.UTF8.GetString(end < 0 ? s : s.Slice(0, end));
	}
	public void ReadDate(ref byte[] buf) { Take(buf.Length).CopyTo(buf); }

	public string ReadString(Encoding encoding)
	{
		// Consumes the rest of the body, so it must be the last read.
		ReadOnlySpan<byte> rest = Take(MessageSize - readPos);
		int end = rest.IndexOf((byte)0);
		return encoding.GetString(end < 0 ? rest : rest.Slice(0, end));
	}

	public byte[] ToBytes()
	{
		byte[] b = new byte[HeadSize + MessageSize];
		// Offset 6 stays zero in the fresh array.
		BinaryPrimitives.WriteUInt16LittleEndian(b, MessageSize);
		BinaryPrimitives.WriteUInt16LittleEndian(b.AsSpan(2), MessageCmd);
		BinaryPrimitives.WriteUInt16LittleEndian(b.AsSpan(4), MessageSCmd);
		BinaryPrimitives.WriteInt32LittleEndian(b.AsSpan(8), MessageUid);
		BinaryPrimitives.WriteInt32LittleEndian(b.AsSpan(12), MessageToken);
		Array.Copy(MessageValue, 0, b, HeadSize, MessageSize);
		return b;
	}

	// Reads one whole frame (head and body) from the stream; EndOfStreamException when the peer has closed.
	public static MessageDate ReadFrom(Stream s)
	{
		byte[] h = new byte[HeadSize];
		s.ReadExactly(h);
		MessageDate m = new MessageDate();
		m.MessageSize = BinaryPrimitives.ReadUInt16LittleEndian(h);
		// The u16 at offset 6 is not read.
		m.MessageCmd = BinaryPrimitives.ReadUInt16LittleEndian(h.AsSpan(2));
		m.MessageSCmd = BinaryPrimitives.ReadUInt16LittleEndian(h.AsSpan(4));
		m.MessageUid = BinaryPrimitives.ReadInt32LittleEndian(h.AsSpan(8));
		m.MessageToken = BinaryPrimitives.ReadInt32LittleEndian(h.AsSpan(12));
		// A zero length gives an empty body, and readPos starts at 0 for the Read calls.
		m.MessageValue = new byte[m.MessageSize];
		s.ReadExactly(m.MessageValue);
		return m;
	}

	public static string JalrevexPwdMd5(string s)
	{
		// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters.
		return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
	}
}

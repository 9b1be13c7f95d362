// Stand-in for the 7-Zip LZMA SDK's SevenZip.CoderPropID and LZMA Encoder/Decoder; the coding is done by SharpCompress's LZMA.
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
	public enum CoderPropID { DictionarySize, PosStateBits, LitContextBits, LitPosBits, Algorithm, NumFastBytes, MatchFinder, EndMarker }
}

namespace SevenZip.Compression.LZMA
{
	public class Encoder
	{
		bool eos;
		int dictionary = 1 << 22, numFastBytes = 32;
		/// <summary>
		/// Only DictionarySize, NumFastBytes and EndMarker take effect here; the LZMA SDK's encoder
		/// also applies the other IDs and throws InvalidParamException on invalid values.
		/// </summary>
		public void SetCoderProperties(CoderPropID[] propIDs, object[] properties)
		{
			for (int i = 0; i < propIDs.Length; i++)
				switch (propIDs[i])
				{
					case CoderPropID.DictionarySize: dictionary = (int)properties[i]; break;
					case CoderPropID.NumFastBytes: numFastBytes = (int)properties[i]; break;
					case CoderPropID.EndMarker: eos = (bool)properties[i]; break;
				}
		}
		LzmaStream Open(Stream outStream) => new LzmaStream(new LzmaEncoderProperties(eos, dictionary, numFastBytes), false, outStream);
		public void WriteCoderProperties(Stream outStream)
		{
			using (var s = Open(new MemoryStream())) outStream.Write(s.Properties, 0, s.Properties.Length);
		}
		public void Code(Stream inStream, Stream outStream, long inSize, long outSize, object progress)
		{
			using (var s = Open(outStream)) inStream.CopyTo(s);
		}
	}
	public class Decoder
	{
		readonly SharpCompress.Compressors.LZMA.Decoder decoder = new SharpCompress.Compressors.LZMA.Decoder();
		public void SetDecoderProperties(byte[] properties) => decoder.SetDecoderProperties(properties);
		public void Code(Stream inStream, Stream outStream, long inSize, long outSize, object progress)
		{
			if (outSize != 0) decoder.Code(inStream, outStream, inSize, outSize, null);
		}
	}
}

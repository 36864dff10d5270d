// Stand-in for the 7-Zip LZMA SDK's range decoder (SevenZip.Compression.RangeCoder.Decoder and
// BitDecoder), which src/SevenZip/Compression/RangeCoder/BitTreeDecoder.cs builds on, written from
// the range-coding algorithm: 32-bit range, 11-bit adaptive bit probabilities, move by 5 bits.
// Also the SevenZip.Compression.LZMA namespace that file imports.
using System.IO;

namespace SevenZip.Compression.RangeCoder
{
	public class Decoder
	{
		internal const uint kTopValue = 1u << 24;

		internal uint Range;
		internal uint Code;
		internal Stream Stream;

		// The coder's first byte is always 0, then 4 bytes of code.
		public void Init(Stream stream)
		{
			Stream = stream;
			Code = 0;
			Range = 0xFFFFFFFF;
			for (int i = 0; i < 5; i++) Code = (Code << 8) | NextByte();
		}

		internal uint NextByte()
		{
			int b = Stream.ReadByte();
			if (b < 0) throw new EndOfStreamException();
			return (uint)b;
		}
	}

	public struct BitDecoder
	{
		const int kNumBitModelTotalBits = 11;
		const uint kBitModelTotal = 1u << kNumBitModelTotalBits;
		const int kNumMoveBits = 5;

		uint Prob;

		public void Init() { Prob = kBitModelTotal >> 1; }

		public uint Decode(Decoder rangeDecoder)
		{
			uint bound = (rangeDecoder.Range >> kNumBitModelTotalBits) * Prob;
			uint bit;
			if (rangeDecoder.Code < bound)
			{
				rangeDecoder.Range = bound;
				Prob += (kBitModelTotal - Prob) >> kNumMoveBits;
				bit = 0;
			}
			else
			{
				rangeDecoder.Range -= bound;
				rangeDecoder.Code -= bound;
				Prob -= Prob >> kNumMoveBits;
				bit = 1;
			}
			if (rangeDecoder.Range < Decoder.kTopValue)
			{
				rangeDecoder.Code = (rangeDecoder.Code << 8) | rangeDecoder.NextByte();
				rangeDecoder.Range <<= 8;
			}
			return bit;
		}
	}
}

namespace SevenZip.Compression.LZMA
{
	internal static class LzmaNamespace { }
}

/*
 * Decodes fixed-width symbols from a range decoder through a binary tree of adaptive bit models,
 * rooted at index 1 so node m's children are 2m and 2m+1. Decode reads the most significant bit
 * first. Both ReverseDecode forms read the least significant bit first; the static one uses a
 * slice of a shared array at startIndex.
 */
using SevenZip.Compression.LZMA;
using SysIO = System.IO;


namespace SevenZip.Compression.RangeCoder
{
	struct BitTreeDecoder
	{
		BitDecoder[] Models;
		int NumBitLevels;

		public BitTreeDecoder(int numBitLevels)
		{
			NumBitLevels = numBitLevels;
			Models = new BitDecoder[1 << numBitLevels];
		}

		public void Init()
		{
			// Starts at 1 because index 0 is never a node; the array has 2^NumBitLevels slots for
			// 2^NumBitLevels - 1 nodes.
			for (uint i = 1; i < (1 << NumBitLevels); i++)
				Models[i].Init();
		}

		public uint Decode(Decoder rangeDecoder)
		{
			uint m = 1;
			for (int bitIndex = NumBitLevels; bitIndex > 0; bitIndex--)
				m = (m << 1) + Models[m].Decode(rangeDecoder);
			// m carries a leading 1 above the decoded bits; with 3 levels, bits 1,0,1 give m = 1,
			// 3, 6, 13, and 13 - 8 = 5.
			return m - ((uint)1 << NumBitLevels);
		}

		public uint ReverseDecode(Decoder rangeDecoder)
		{
			uint m = 1;
			uint symbol = 0;
			for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
			{
				uint bit = Models[m].Decode(rangeDecoder);
				m <<= 1;
				m += bit;
				symbol |= (bit << bitIndex);
			}
			return symbol;
		}

		public static uint ReverseDecode(BitDecoder[] Models, uint startIndex,
				Decoder rangeDecoder, int NumBitLevels)
		{
			uint m = 1;
			uint symbol = 0;
			for (int bitIndex = 0; bitIndex < NumBitLevels; bitIndex++)
			{
				uint bit = Models[startIndex + m].Decode(rangeDecoder);
				m <<= 1;
				m += bit;
				symbol |= (bit << bitIndex);
			}
			return symbol;
		}
	}
}

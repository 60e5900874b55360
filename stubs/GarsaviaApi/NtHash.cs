// Stand-in helper for the vendor's cloud API: computes the NT hash (MD4 of the UTF-16LE password),
// which .NET does not provide, so the password list can be matched by hash.
using System;
using System.Text;

namespace GarsaviaStubs.GarsaviaApi
{
	/// <summary>
	/// NT hash of a password, as the directory keeps it.
	/// </summary>
	public static class NtHash
	{
		public static byte[] Compute(string password)
		{
			var input = Encoding.Unicode.GetBytes(password);
			var length = (input.Length + 8) / 64 * 64 + 64;
			var msg = new byte[length];
			Buffer.BlockCopy(input, 0, msg, 0, input.Length);
			msg[input.Length] = 0x80;
			var bits = (long)input.Length * 8;
			for (var i = 0; i < 8; i++) { msg[length - 8 + i] = (byte)(bits >> (8 * i)); }

			uint[] h = { 0x67452301, 0xefcdab89, 0x98badcfe, 0x10325476 };
			int[] order2 = { 0, 4, 8, 12, 1, 5, 9, 13, 2, 6, 10, 14, 3, 7, 11, 15 };
			int[] order3 = { 0, 8, 4, 12, 2, 10, 6, 14, 1, 9, 5, 13, 3, 11, 7, 15 };
			int[][] shifts = { new[] { 3, 7, 11, 19 }, new[] { 3, 5, 9, 13 }, new[] { 3, 9, 11, 15 } };
			var x = new uint[16];
			for (var offset = 0; offset < length; offset += 64)
			{
				for (var i = 0; i < 16; i++) { x[i] = BitConverter.ToUInt32(msg, offset + i * 4); }
				uint a = h[0], b = h[1], c = h[2], d = h[3];
				for (var step = 0; step < 48; step++)
				{
					var round = step / 16;
					var i = step % 16;
					uint f;
					int k;
					if (round == 0) { f = (b & c) | (~b & d); k = i; }
					else if (round == 1) { f = ((b & c) | (b & d) | (c & d)) + 0x5A827999; k = order2[i]; }
					else { f = (b ^ c ^ d) + 0x6ED9EBA1; k = order3[i]; }
					var t = a + f + x[k];
					var s = shifts[round][i % 4];
					t = (t << s) | (t >> (32 - s));
					a = d; d = c; c = b; b = t;
				}
				h[0] += a; h[1] += b; h[2] += c; h[3] += d;
			}

			var result = new byte[16];
			for (var i = 0; i < 4; i++) { Buffer.BlockCopy(BitConverter.GetBytes(h[i]), 0, result, i * 4, 4); }
			return result;
		}
	}
}

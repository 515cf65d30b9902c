// Stand-in for the sproto runtime's 0-packing of whole messages, written from the public sproto format.
using System;
using System.IO;

namespace Sproto.V2 {

	/// <summary>
	/// Packs 8 bytes at a time: a bitmap byte of the non-zero bytes, then those bytes. A bitmap of
	/// 0xFF is followed by a count N and (N+1)*8 raw bytes. Unpacked data is padded to a multiple of 8.
	/// </summary>
	public static class SprotoPack {

		public static byte[] pack(byte[] data){
			MemoryStream packed = new MemoryStream();
			byte[] group = new byte[8];
			for(int pos = 0; pos < data.Length; pos += 8){
				int map = 0;
				for(int i = 0; i < 8; i++){
					group[i] = pos + i < data.Length ? data[pos + i] : (byte)0;
					if(group[i] != 0)
						map |= 1 << i;
				}
				if(map == 0xff){
					// Groups with no zero byte go out raw, as many in a row as fit the count.
					int full = 1;
					while(full < 256 && pos + 8 * full + 8 <= data.Length && Array.IndexOf<byte>(data, 0, pos + 8 * full, 8) < 0)
						full++;
					packed.WriteByte(0xff);
					packed.WriteByte((byte)(full - 1));
					packed.Write(data, pos, 8 * full);
					pos += 8 * (full - 1);
					continue;
				}
				packed.WriteByte((byte)map);
				for(int i = 0; i < 8; i++)
					if(group[i] != 0)
						packed.WriteByte(group[i]);
			}
			return packed.ToArray();
		}

		public static byte[] unpack(byte[] data, int offset, int length){
			MemoryStream unpacked = new MemoryStream();
			int end = offset + length;
			for(int pos = offset; pos < end; ){
				int map = data[pos++];
				if(map == 0xff){
					int n = (data[pos++] + 1) * 8;
					unpacked.Write(data, pos, n);
					pos += n;
					continue;
				}
				for(int i = 0; i < 8; i++)
					unpacked.WriteByte((map & (1 << i)) != 0 ? data[pos++] : (byte)0);
			}
			return unpacked.ToArray();
		}
	}
}

// Stand-in for the sproto runtime's message base, field set, encoder and decoder, written from the public sproto wire format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Sproto {

	/// <summary>
	/// Growable buffer an encoded struct is written into.
	/// </summary>
	public class SprotoStream : MemoryStream {
	}

	/// <summary>
	/// Presence bits of a message, one per field index.
	/// </summary>
	public class SprotoTypeFieldOP {
		bool[] bits;

		public SprotoTypeFieldOP(int max_field_count){
			bits = new bool[max_field_count];
		}

		public bool has_field(int bit){
			return bits[bit];
		}

		public void set_field(int bit, bool value){
			bits[bit] = value;
		}
	}

	/// <summary>
	/// A generated message: set fields through the properties, then encode; or decode from bytes.
	/// </summary>
	public abstract class SprotoTypeBase {
		protected SprotoTypeFieldOP has_field;
		protected SprotoTypeSerialize serialize = new SprotoTypeSerialize();
		protected SprotoTypeDeserialize deserialize = new SprotoTypeDeserialize();

		public SprotoTypeBase(int max_field_count){
			has_field = new SprotoTypeFieldOP(max_field_count);
		}

		/// <summary>
		/// Only prepares the reader; the derived constructor calls decode.
		/// </summary>
		public SprotoTypeBase(int max_field_count, byte[] data) : this(max_field_count){
			deserialize.init(data, 0);
		}

		/// <summary>
		/// Decodes the struct at offset into this new object and returns the bytes it took.
		/// </summary>
		public int init(byte[] data, int offset){
			deserialize.init(data, offset);
			decode();
			return deserialize.size();
		}

		public byte[] encode(){
			SprotoStream stream = new SprotoStream();
			encode(stream);
			return stream.ToArray();
		}

		/// <summary>
		/// Appends the struct to stream and returns its length.
		/// </summary>
		public abstract int encode(SprotoStream stream);

		protected abstract void decode();
	}

	/// <summary>
	/// Writes one struct: a 16-bit field count, 16-bit field slots, then the data part (a 32-bit
	/// length before each item). All numbers little-endian. Fields must come in ascending tag order.
	/// </summary>
	public class SprotoTypeSerialize {
		SprotoStream stream;
		List<int> slots = new List<int>();
		MemoryStream data = new MemoryStream();
		int last_tag;

		public void open(SprotoStream stream){
			this.stream = stream;
			slots.Clear();
			data.SetLength(0);
			last_tag = -1;
		}

		void slot(int tag, int value){
			// An odd slot skips tags that are not written.
			if(tag > last_tag + 1)
				slots.Add(2 * (tag - last_tag - 1) - 1);
			slots.Add(value);
			last_tag = tag;
		}

		void write_data(int tag, byte[] bytes){
			slot(tag, 0);
			data.Write(BitConverter.GetBytes(bytes.Length));
			data.Write(bytes);
		}

		public void write_integer(long value, int tag){
			if(value >= 0 && value <= 0x7ffe)
				slot(tag, (int)(value + 1) * 2);
			else if(value == (int)value)
				write_data(tag, BitConverter.GetBytes((int)value));
			else
				write_data(tag, BitConverter.GetBytes(value));
		}

		public void write_boolean(bool value, int tag){
			slot(tag, value ? 4 : 2);
		}

		/// <summary>
		/// A null string goes out as "".
		/// </summary>
		public void write_string(string value, int tag){
			write_data(tag, Encoding.UTF8.GetBytes(value ?? ""));
		}

		/// <summary>
		/// A null object is left out.
		/// </summary>
		public void write_obj(SprotoTypeBase obj, int tag){
			if(obj != null)
				write_data(tag, obj.encode());
		}

		/// <summary>
		/// Each item with its own 32-bit length; a null list is left out.
		/// </summary>
		public void write_obj<T>(List<T> list, int tag) where T : SprotoTypeBase {
			if(list == null)
				return;
			MemoryStream items = new MemoryStream();
			foreach(T item in list){
				byte[] bytes = item.encode();
				items.Write(BitConverter.GetBytes(bytes.Length));
				items.Write(bytes);
			}
			write_data(tag, items.ToArray());
		}

		/// <summary>
		/// Writes the struct to the stream and returns its length.
		/// </summary>
		public int close(){
			long start = stream.Position;
			stream.Write(BitConverter.GetBytes((ushort)slots.Count));
			foreach(int value in slots)
				stream.Write(BitConverter.GetBytes((ushort)value));
			data.WriteTo(stream);
			return (int)(stream.Position - start);
		}
	}

	/// <summary>
	/// Reads the struct at an offset field by field (see SprotoTypeSerialize).
	/// </summary>
	public class SprotoTypeDeserialize {
		byte[] data;
		int begin, count, index, tag, value;
		int slot_pos, data_pos, item_pos, item_len;

		public void init(byte[] data, int offset){
			this.data = data;
			begin = offset;
			// Nothing left at offset reads as an empty struct.
			count = offset + 2 <= data.Length ? BitConverter.ToUInt16(data, offset) : 0;
			index = 0;
			tag = -1;
			slot_pos = offset + 2;
			data_pos = slot_pos + 2 * count;
		}

		/// <summary>
		/// Bytes the struct takes, once every tag has been read.
		/// </summary>
		public int size(){
			return Math.Min(data_pos, data.Length) - begin;
		}

		/// <summary>
		/// Moves to the next field and returns its tag, or -1 at the end.
		/// </summary>
		public int read_tag(){
			while(index < count){
				value = BitConverter.ToUInt16(data, slot_pos + 2 * index++);
				tag++;
				if((value & 1) != 0){
					tag += value / 2;
					continue;
				}
				if(value == 0){
					item_len = BitConverter.ToInt32(data, data_pos);
					item_pos = data_pos + 4;
					data_pos = item_pos + item_len;
				}
				return tag;
			}
			return -1;
		}

		public long read_integer(){
			if(value != 0)
				return value / 2 - 1;
			return item_len == 4 ? BitConverter.ToInt32(data, item_pos) : BitConverter.ToInt64(data, item_pos);
		}

		public bool read_boolean(){
			return read_integer() != 0;
		}

		public string read_string(){
			return Encoding.UTF8.GetString(data, item_pos, item_len);
		}

		public T read_obj<T>() where T : SprotoTypeBase, new() {
			T obj = new T();
			obj.init(data, item_pos);
			return obj;
		}

		public List<T> read_obj_list<T>() where T : SprotoTypeBase, new() {
			List<T> list = new List<T>();
			for(int pos = item_pos; pos < item_pos + item_len; pos += 4 + BitConverter.ToInt32(data, pos)){
				T obj = new T();
				obj.init(data, pos + 4);
				list.Add(obj);
			}
			return list;
		}

		/// <summary>
		/// Nothing to do: read_tag has already stepped over the field's data.
		/// </summary>
		public void read_unknow_data(){
		}
	}
}

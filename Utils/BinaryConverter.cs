/*
 * Serializes objects of a family of types T into a binary message and reads them back: a 4-byte
 * label shared by the whole converter, one byte naming the concrete type, then a payload written
 * by a per-type delegate. The constructor numbers the listed types in order, then calls the
 * subclass's AddReaderWriter, which must register a writer and a reader for each listed type
 * through AddReaderWriter<P>. Deserialize checks the label, maps the type byte back to a type and
 * hands the rest of the stream to that type's reader. The protected Write and Read helpers give
 * subclasses matching encodings for their payloads.
 */
using System.Collections.Generic;
using System.IO;
using System; 
using System.Linq;

namespace Utils
{
	public abstract class BinaryConverter<T> {
        private readonly int GlobalLabel;
		protected abstract void AddReaderWriter();
		private readonly Dictionary<byte, Type> ByteToType = new Dictionary<byte, Type>();
		private readonly Dictionary<Type, byte> TypeToByte = new Dictionary<Type, byte>();
		private readonly Dictionary<Type, Action<BinaryWriter, object>> WriterDictionary = new Dictionary<Type, Action<BinaryWriter, object>>();
		private readonly Dictionary<Type, Func<BinaryReader, T>> ReaderDictionary = new Dictionary<Type, Func<BinaryReader, T>>();

        /// <summary>
        /// Type bytes follow the order of typeList, so the first type gets 0 and the second gets 1.
        /// A type listed twice makes Dictionary.Add throw. Past 256 types the byte wraps to 0, and
        /// Add throws the same way.
        /// </summary>
        protected BinaryConverter(int globalLabel,params Type[] typeList) {
            GlobalLabel = globalLabel;
			byte counter = 0;
			foreach (Type type in typeList) {
				ByteToType.Add(counter, type);
				TypeToByte.Add(type, counter);
				counter++;
			}
			// The subclass override runs inside the base constructor, before the derived
			// constructor body. Any listed type left without both a writer and a reader makes
			// construction fail in the check below.
			AddReaderWriter();
            foreach (Type type in typeList) {
                if (!WriterDictionary.ContainsKey(type) || !ReaderDictionary.ContainsKey(type)) {
					throw new Exception(string.Format("Undefined readerWriter for type {0}", type.Name));
				}
			}

		}

		/// <summary>
		/// The writer is wrapped in an object-typed delegate that casts back to P, so Serialize can
		/// call it without knowing P. Registering the same P twice throws from Dictionary.Add.
		/// </summary>
		public void AddReaderWriter<P>(Action<BinaryWriter, P> writerAction, Func<BinaryReader, T> readerFunc) where P : T {
			WriterDictionary.Add(typeof(P), (binaryWriter, obj) => {
				writerAction(binaryWriter, (P)obj);
			});
			ReaderDictionary.Add(typeof(P), readerFunc);
		}

		public MemoryStream Serialize(T obj) {
			MemoryStream memoryStream = new MemoryStream();
			Serialize(obj, new BinaryWriter(memoryStream));
			return memoryStream;
		}

		public void Serialize(T obj, BinaryWriter writer) {
			// Matching uses IsInstanceOfType, so an instance of a subclass of a listed type is
			// also accepted and written with a listed type's byte and writer.
			if (!TypeToByte.Any(t => t.Key.IsInstanceOfType(obj))) {
				throw new Exception(string.Format("Can not serialize type '{0}'. Write code to {1}.", obj.GetType().Name, GetType().Name));
			}
			var pair = TypeToByte.FirstOrDefault(t => t.Key.IsInstanceOfType(obj));
			byte typeByte = pair.Value;
			Type objType = pair.Key;
		    // Write(int) emits the label as four little-endian bytes, which ReadInt reassembles
		    // when reading.
		    writer.Write(GlobalLabel);
			writer.Write(typeByte);
			WriterDictionary[objType](writer, obj);
		}

		public MemoryWriter GetMemoryWriter(T obj) {
			return new MemoryWriter(memoryStream => Serialize(obj, memoryStream));
		}

        public T Deserialize(byte[] data) {
            return Deserialize(new BinaryReader(new MemoryStream(data)));
        }

        public T Deserialize(BinaryReader reader) {
            int label = ReadInt(reader);
            if (label != GlobalLabel) {
                throw new Exception(string.Format("Message global label is {0} but expected {1}",label,GlobalLabel));
            }
			byte typeByte = reader.ReadByte();
			if (!ByteToType.ContainsKey(typeByte)) {
				throw new Exception(string.Format("Can not deserialize message. Write code to {0}.", GetType().Name));
			}
			Type objType = ByteToType[typeByte];
			return ReaderDictionary[objType](reader);
		}

		protected void Write(BinaryWriter writer, string text) {
			writer.Write(text);
		}

        protected void Write(BinaryWriter writer, long value) {
            writer.Write(value);
        }

        /// <summary>
        /// Lists and the dictionary share one layout: an int count, then each element, with the key
        /// before the value for the dictionary. ReadListInt, ReadListString and ReadDictionary read
        /// that layout back.
        /// </summary>
        protected void Write(BinaryWriter writer, List<int> list) {
			writer.Write(list.Count);
            foreach (int item in list) {
				writer.Write(item);
			}
		}
        
		protected void Write(BinaryWriter writer, List<string> list) {
			writer.Write(list.Count);
			foreach (string item in list) {
				writer.Write(item);
			}
		}

		protected void Write(BinaryWriter writer, Dictionary<int, int> dictionary) {
			writer.Write(dictionary.Count);
            foreach (var pair in dictionary) {
				writer.Write(pair.Key);
				writer.Write(pair.Value);
			}
		}

		protected string ReadString(BinaryReader reader) {
			return reader.ReadString();
		}

        protected long ReadLong(BinaryReader reader) {
            return reader.ReadInt64();
        }

        protected bool ReadBool(BinaryReader reader) {
			return reader.ReadBoolean();
		}

		protected int ReadInt(BinaryReader reader) {
			byte b1 = reader.ReadByte();
			byte b2 = reader.ReadByte();
			byte b3 = reader.ReadByte();
			byte b4 = reader.ReadByte();
			// Rebuilds a little-endian int, least significant byte first: bytes 01 02 00 00 give
			// ((0*256+0)*256+2)*256+1 = 513.
			return (((b4*0x100+b3)*0x100+b2)*0x100+b1);
		}

		protected List<int> ReadListInt(BinaryReader reader) {
			int count = ReadInt(reader);
			List<int> list = new List<int>();
			foreach (int unused in Enumerable.Range(0, count)) {
				list.Add(ReadInt(reader));
			}
			return list;
		}
        
		protected List<string> ReadListString(BinaryReader reader) {
			int count = ReadInt(reader);
			List<string> list = new List<string>();
			foreach (int unused in Enumerable.Range(0, count)) {
				list.Add(ReadString(reader));
			}
			return list;
		}

		protected Dictionary<int, int> ReadDictionary(BinaryReader reader) {
			int count = ReadInt(reader);
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
			foreach (int unused in Enumerable.Range(0, count)) {
				int key = ReadInt(reader);
				int value = ReadInt(reader);
				// A key repeated in the data makes Dictionary.Add throw.
				dictionary.Add(key, value);
			}
			return dictionary;
		}

	}
}

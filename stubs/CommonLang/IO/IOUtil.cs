// Stand-in for CommonLang.IO.IOUtil (the maker's utility library): exact reads/writes and object <-> bytes.
using System.IO;

namespace CommonLang.IO
{
    public static partial class IOUtil
    {
        /// <summary>Reads exactly count bytes into buffer at offset; EndOfStreamException if the stream ends first.</summary>
        public static void ReadToEnd(Stream input, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = input.Read(buffer, offset, count);
                if (n <= 0)
                {
                    throw new EndOfStreamException("Stream ended with " + count + " bytes still expected");
                }
                offset += n;
                count -= n;
            }
        }

        /// <summary>Writes count bytes of buffer from offset.</summary>
        public static void WriteToEnd(Stream output, byte[] buffer, int offset, int count)
        {
            output.Write(buffer, offset, count);
        }

        /// <summary>Reads exactly count bytes and returns them.</summary>
        public static byte[] ReadExpect(Stream input, int count)
        {
            byte[] ret = new byte[count];
            ReadToEnd(input, ret, 0, count);
            return ret;
        }

        /// <summary>The bytes OutputStream.PutExt writes for obj (its type travels with it).</summary>
        public static byte[] ObjectToBin(IExternalizableFactory codec, IExternalizable obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new OutputStream(ms, codec).PutExt(obj);
                return ms.ToArray();
            }
        }

        /// <summary>The object that ObjectToBin wrote, which must be a T.</summary>
        public static T BinToObject<T>(IExternalizableFactory codec, byte[] data) where T : IExternalizable
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                return new InputStream(ms, codec).GetExt<T>();
            }
        }

        /// <summary>The object that ObjectToBin wrote, whatever its type.</summary>
        public static object BinToObjectAny(IExternalizableFactory codec, byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                return new InputStream(ms, codec).GetExtAny();
            }
        }
    }
}

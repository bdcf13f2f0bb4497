// Stand-in for CommonLang.IO.InputStream (the maker's utility library): reads what OutputStream writes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace CommonLang.IO
{
    /// <summary>
    /// Little-endian binary reader for the format OutputStream writes. A stream that ends early
    /// throws EndOfStreamException; an Ext type id or name that cannot be resolved throws IOException.
    /// </summary>
    public partial class InputStream : IInputStream
    {
        private readonly Stream mStream;
        private readonly IExternalizableFactory mFactory;
        private readonly byte[] mBuf = new byte[8];

        public InputStream(Stream stream, IExternalizableFactory factory)
        {
            mStream = stream;
            mFactory = factory;
        }

        private void Fill(int count)
        {
            IOUtil.ReadToEnd(mStream, mBuf, 0, count);
        }

        public bool GetBool()
        {
            return GetU8() != 0;
        }

        public byte GetU8()
        {
            int b = mStream.ReadByte();
            if (b < 0)
            {
                throw new EndOfStreamException();
            }
            return (byte)b;
        }

        public int GetS32()
        {
            Fill(4);
            return mBuf[0] | (mBuf[1] << 8) | (mBuf[2] << 16) | (mBuf[3] << 24);
        }

        public long GetS64()
        {
            Fill(8);
            long v = 0;
            for (int i = 7; i >= 0; i--)
            {
                v = (v << 8) | mBuf[i];
            }
            return v;
        }

        public float GetF32()
        {
            return BitConverter.Int32BitsToSingle(GetS32());
        }

        public string GetUTF()
        {
            byte[] bytes = GetBytes();
            return bytes == null ? null : CUtils.UTF8.GetString(bytes);
        }

        public byte[] GetBytes()
        {
            int len = GetS32();
            if (len < 0)
            {
                return null;
            }
            return IOUtil.ReadExpect(mStream, len);
        }

        public T GetEnum8<T>() where T : struct
        {
            return (T)Enum.ToObject(typeof(T), GetU8());
        }

        public T GetExt<T>() where T : IExternalizable
        {
            object o = ReadExt(typeof(T));
            return o == null ? default(T) : (T)o;
        }

        public object GetExtAny()
        {
            return ReadExt(null);
        }

        private object ReadExt(Type expected)
        {
            int id = GetS32();
            if (id == OutputStream.EXT_NULL)
            {
                return null;
            }
            Type type;
            if (id == OutputStream.EXT_BY_NAME)
            {
                string name = GetUTF();
                type = FindType(name);
                if (type == null)
                {
                    throw new IOException("Unknown IExternalizable type: " + name);
                }
            }
            else
            {
                type = mFactory != null ? mFactory.GetTypeByID(id) : null;
                if (type == null)
                {
                    throw new IOException("Unknown IExternalizable type id: " + id);
                }
            }
            if (expected != null && !expected.IsAssignableFrom(type))
            {
                throw new IOException("Read " + type.FullName + " where " + expected.FullName + " was expected");
            }
            IExternalizable obj = (IExternalizable)Activator.CreateInstance(type, true);
            obj.ReadExternal(this);
            return obj;
        }

        private static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        /// <summary>The type of that full name among the loaded assemblies, or null.</summary>
        public static Type FindType(string fullName)
        {
            lock (sTypes)
            {
                Type t;
                if (sTypes.TryGetValue(fullName, out t))
                {
                    return t;
                }
                t = Type.GetType(fullName);
                if (t == null)
                {
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        t = a.GetType(fullName);
                        if (t != null)
                        {
                            break;
                        }
                    }
                }
                if (t != null)
                {
                    sTypes[fullName] = t;
                }
                return t;
            }
        }

        public T[] GetArray<T>(Func<T> get)
        {
            int count = GetS32();
            if (count < 0)
            {
                return null;
            }
            T[] ret = new T[count];
            for (int i = 0; i < count; i++)
            {
                ret[i] = get();
            }
            return ret;
        }

        public List<T> GetList<T>(Func<T> get)
        {
            int count = GetS32();
            if (count < 0)
            {
                return null;
            }
            List<T> ret = new List<T>(count);
            for (int i = 0; i < count; i++)
            {
                ret.Add(get());
            }
            return ret;
        }

        public List<T> GetExtList<T>() where T : IExternalizable
        {
            return GetList<T>(GetExt<T>);
        }
    }
}

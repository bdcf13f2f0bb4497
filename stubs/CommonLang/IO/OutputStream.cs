// Stand-in for CommonLang.IO.OutputStream (the maker's utility library): writes the typed values to a Stream.
using System;
using System.Collections.Generic;
using System.IO;

namespace CommonLang.IO
{
    /// <summary>
    /// Little-endian binary writer. Strings and byte arrays: S32 length (-1 for null) then bytes
    /// (UTF-8 for strings). Arrays and lists: S32 count (-1 for null) then each element. PutExt: S32
    /// type id from the factory (0 for null; -1 then the type's full name when the factory does not
    /// know it) then the object's own fields, so InputStream.GetExtAny can rebuild it.
    /// </summary>
    public partial class OutputStream : IOutputStream
    {
        public const int EXT_NULL = 0;
        public const int EXT_BY_NAME = -1;

        private readonly Stream mStream;
        private readonly IExternalizableFactory mFactory;
        private readonly byte[] mBuf = new byte[8];

        public OutputStream(Stream stream, IExternalizableFactory factory)
        {
            mStream = stream;
            mFactory = factory;
        }

        public void PutBool(bool value)
        {
            mStream.WriteByte(value ? (byte)1 : (byte)0);
        }

        public void PutU8(byte value)
        {
            mStream.WriteByte(value);
        }

        public void PutS32(int value)
        {
            mBuf[0] = (byte)value;
            mBuf[1] = (byte)(value >> 8);
            mBuf[2] = (byte)(value >> 16);
            mBuf[3] = (byte)(value >> 24);
            mStream.Write(mBuf, 0, 4);
        }

        public void PutS64(long value)
        {
            for (int i = 0; i < 8; i++)
            {
                mBuf[i] = (byte)(value >> (8 * i));
            }
            mStream.Write(mBuf, 0, 8);
        }

        public void PutF32(float value)
        {
            PutS32(BitConverter.SingleToInt32Bits(value));
        }

        public void PutUTF(string value)
        {
            PutBytes(value == null ? null : CUtils.UTF8.GetBytes(value));
        }

        public void PutBytes(byte[] value)
        {
            if (value == null)
            {
                PutS32(-1);
                return;
            }
            PutS32(value.Length);
            mStream.Write(value, 0, value.Length);
        }

        public void PutEnum8<T>(T value) where T : struct
        {
            PutU8((byte)Convert.ToInt32(value));
        }

        public void PutExt(IExternalizable value)
        {
            if (value == null)
            {
                PutS32(EXT_NULL);
                return;
            }
            Type type = value.GetType();
            int id = mFactory != null ? mFactory.GetTypeID(type) : 0;
            if (id > 0)
            {
                PutS32(id);
            }
            else
            {
                PutS32(EXT_BY_NAME);
                PutUTF(type.FullName);
            }
            value.WriteExternal(this);
        }

        public void PutArray<T>(T[] array, Action<T> put)
        {
            if (array == null)
            {
                PutS32(-1);
                return;
            }
            PutS32(array.Length);
            foreach (T e in array)
            {
                put(e);
            }
        }

        public void PutList<T>(IList<T> list, Action<T> put)
        {
            if (list == null)
            {
                PutS32(-1);
                return;
            }
            PutS32(list.Count);
            foreach (T e in list)
            {
                put(e);
            }
        }

        public void PutExtList<T>(IList<T> list) where T : IExternalizable
        {
            if (list == null)
            {
                PutS32(-1);
                return;
            }
            PutS32(list.Count);
            foreach (T e in list)
            {
                PutExt(e);
            }
        }
    }
}

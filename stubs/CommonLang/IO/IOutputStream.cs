// Stand-in for CommonLang.IO.IOutputStream (the maker's utility library): typed binary writer.
using System;
using System.Collections.Generic;

namespace CommonLang.IO
{
    public partial interface IOutputStream
    {
        void PutBool(bool value);
        void PutU8(byte value);
        void PutS32(int value);
        void PutS64(long value);
        void PutF32(float value);
        void PutUTF(string value);
        void PutBytes(byte[] value);
        void PutEnum8<T>(T value) where T : struct;
        void PutExt(IExternalizable value);
        void PutArray<T>(T[] array, Action<T> put);
        void PutList<T>(IList<T> list, Action<T> put);
        void PutExtList<T>(IList<T> list) where T : IExternalizable;
    }
}

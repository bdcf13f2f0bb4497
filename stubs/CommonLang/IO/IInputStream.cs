// Stand-in for CommonLang.IO.IInputStream (the maker's utility library): typed binary reader.
using System;
using System.Collections.Generic;

namespace CommonLang.IO
{
    public partial interface IInputStream
    {
        bool GetBool();
        byte GetU8();
        int GetS32();
        long GetS64();
        float GetF32();
        string GetUTF();
        byte[] GetBytes();
        T GetEnum8<T>() where T : struct;
        T GetExt<T>() where T : IExternalizable;
        object GetExtAny();
        T[] GetArray<T>(Func<T> get);
        List<T> GetList<T>(Func<T> get);
        List<T> GetExtList<T>() where T : IExternalizable;
    }
}

// Stand-in for CommonLang.IO's type registry (the maker's utility library): maps IExternalizable types to ids.
using System;

namespace CommonLang.IO
{
    /// <summary>
    /// Gives the number under which a type is written by PutExt (0 when the type is unknown) and the
    /// type of a number read back (null when unknown).
    /// </summary>
    public partial interface IExternalizableFactory
    {
        int GetTypeID(Type type);
        Type GetTypeByID(int typeID);
    }
}

// Stand-in for CommonLang.IO.IExternalizable (the maker's utility library): an object that writes and reads itself.
namespace CommonLang.IO
{
    public partial interface IExternalizable
    {
        void WriteExternal(IOutputStream output);
        void ReadExternal(IInputStream input);
    }
}

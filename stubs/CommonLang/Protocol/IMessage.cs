// Stand-in for CommonLang.Protocol.IMessage (the maker's utility library): a message of the battle protocol.
using CommonLang.IO;

namespace CommonLang.Protocol
{
    public partial interface IMessage : IExternalizable
    {
        int MessageID { get; set; }
    }
}

// Stand-in for the message codec of CommonLang.Net (the maker's utility library): turns messages into bytes and back.
using System.IO;

namespace CommonLang.Net
{
    /// <summary>
    /// Writes one message to a stream and reads one back. NetSession hands its codec the socket
    /// stream (or a memory copy of one frame); a battle codec implements it over the message factory.
    /// </summary>
    public partial interface INetPackageCodec
    {
        /// <summary>Writes message; false when it cannot be encoded.</summary>
        bool doEncode(Stream output, object message);

        /// <summary>Reads one message; false when the bytes are not a message.</summary>
        bool doDecode(Stream input, out object message);
    }
}

using System;

namespace Talnenia.Net
{
    /// <summary>
    /// A message of the game-server socket: a 12-byte ProtocolHeader (type, body length,
    /// magicode, version, option) and a body built by FieldStream. The id comes from the class
    /// (MessageId), the option from SetOpt on a request and from the server on a response.
    /// ProtocolFactory finds the classes that derive directly from this one by their id.
    /// </summary>
    [Serializable]
    public abstract class Protocol
    {
        /// <summary>
        /// Never null: a new message has an empty header; the session replaces it with the
        /// decoded one before parseBytes on a received message.
        /// </summary>
        public ProtocolHeader header = new ProtocolHeader();

        /// <summary>
        /// The message id written as header.type.
        /// </summary>
        public abstract ushort MessageId();

        /// <summary>
        /// The body; null counts as an empty body.
        /// </summary>
        public abstract byte[] toBytes();

        /// <summary>
        /// Reads the body; returns the number of bytes read. A body shorter than its fields throws.
        /// </summary>
        public abstract int parseBytes(byte[] bytes, int begin);

        /// <summary>
        /// header.option: on a response the result code (0 the normal body, 1 an error...), on a
        /// request the sub-operation.
        /// </summary>
        public int Opt()
        {
            return header.option;
        }

        /// <summary>
        /// Sets header.option, the sub-operation of a request.
        /// </summary>
        public void SetOpt(byte opt)
        {
            header.option = opt;
        }

        /// <summary>
        /// A deep copy of this message (header included), see SerializeHelper.Clone.
        /// </summary>
        public T Clone<T>() where T : Protocol
        {
            return SerializeHelper.Clone((T)this);
        }

        /// <summary>
        /// True when the server answered with option 0.
        /// </summary>
        public virtual bool Success
        {
            get
            {
                return header.option == 0;
            }
        }
    }
}

using System;

namespace Talnenia.Net
{
    /// <summary>
    /// A part of a message body (an item, a list entry...) that reads itself from and writes
    /// itself to the message's FieldStream, in the same field order both ways.
    /// </summary>
    [Serializable]
    public abstract class Parserable
    {
        /// <summary>
        /// Reads the fields from the stream's current position on.
        /// </summary>
        public abstract void parserBytes(FieldStream stream);

        /// <summary>
        /// Writes the fields at the stream's end.
        /// </summary>
        public abstract void toBytes(FieldStream stream);
    }
}

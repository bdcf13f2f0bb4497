// Stand-in for CommonLang.IO.Attribute.MessageTypeAttribute (the maker's utility library): a type's wire id.
using System;

namespace CommonLang.IO.Attribute
{
    /// <summary>The id under which a message or IExternalizable type is written.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    public partial class MessageTypeAttribute : System.Attribute
    {
        public int MessageCode { get; private set; }

        public MessageTypeAttribute(int messageCode)
        {
            MessageCode = messageCode;
        }
    }
}

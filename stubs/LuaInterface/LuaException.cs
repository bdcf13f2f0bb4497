// Stand-in for LuaInterface.LuaException (the LuaInterface library): an error raised by a Lua script.
using System;

namespace LuaInterface
{
    public partial class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }

        public LuaException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

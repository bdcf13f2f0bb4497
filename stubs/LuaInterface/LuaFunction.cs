// Stand-in for LuaInterface.LuaFunction (the LuaInterface library); hands on to NLua.
using System;

namespace LuaInterface
{
    /// <summary>A Lua function; Call returns what it returns (null for nothing).</summary>
    public partial class LuaFunction : IDisposable
    {
        internal readonly NLua.LuaFunction Inner;

        internal LuaFunction(NLua.LuaFunction inner)
        {
            Inner = inner;
        }

        public object[] Call(params object[] args)
        {
            try
            {
                return LuaState.Wrap(Inner.Call(LuaState.Unwrap(args)));
            }
            catch (NLua.Exceptions.LuaException e)
            {
                throw new LuaException(e.Message, e);
            }
        }

        public void Dispose()
        {
            Inner.Dispose();
        }

        public override bool Equals(object obj)
        {
            LuaFunction f = obj as LuaFunction;
            return f != null && f.Inner.Equals(Inner);
        }

        public override int GetHashCode()
        {
            return Inner.GetHashCode();
        }

        public override string ToString()
        {
            return "function";
        }
    }
}

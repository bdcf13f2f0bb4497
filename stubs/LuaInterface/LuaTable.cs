// Stand-in for LuaInterface.LuaTable (the LuaInterface library); hands on to NLua.
using System;
using System.Collections;
using System.Collections.Generic;

namespace LuaInterface
{
    /// <summary>
    /// A Lua table; values read from it come back as LuaState gives them. (An interface here, so
    /// that NLua hands a Lua table to a C# parameter of this type; LuaTableImpl implements it.)
    /// </summary>
    public partial interface LuaTable
    {
        /// <summary>The value at key; int keys index the array part (1-based).</summary>
        object this[object key] { get; set; }

        ICollection Keys { get; }

        ICollection Values { get; }
    }

    /// <summary>The LuaTable over an NLua table.</summary>
    internal sealed partial class LuaTableImpl : LuaTable
    {
        internal readonly NLua.LuaTable Inner;

        internal LuaTableImpl(NLua.LuaTable inner)
        {
            Inner = inner;
        }

        /// <summary>The constructor NLua calls for a Lua table passed to a LuaTable parameter.</summary>
        public LuaTableImpl(NLua.LuaTable inner, Type[][] returnTypes)
        {
            Inner = inner;
        }

        public object this[object key]
        {
            get { return LuaState.Wrap(Inner[Key(key)]); }
            set { Inner[Key(key)] = LuaState.Unwrap(value); }
        }

        public ICollection Keys
        {
            get { return WrapAll(Inner.Keys); }
        }

        public ICollection Values
        {
            get { return WrapAll(Inner.Values); }
        }

        private static object Key(object key)
        {
            if (key is int || key is uint || key is short || key is ushort || key is byte || key is sbyte)
            {
                return Convert.ToInt64(key);
            }
            if (key is double && (double)key == Math.Floor((double)key))
            {
                return (long)(double)key;
            }
            return key;
        }

        private static ICollection WrapAll(ICollection src)
        {
            List<object> ret = new List<object>(src.Count);
            foreach (object o in src)
            {
                ret.Add(LuaState.Wrap(o));
            }
            return ret;
        }

        public override bool Equals(object obj)
        {
            LuaTableImpl t = obj as LuaTableImpl;
            return t != null && t.Inner.Equals(Inner);
        }

        public override int GetHashCode()
        {
            return Inner.GetHashCode();
        }

        public override string ToString()
        {
            return "table";
        }
    }
}

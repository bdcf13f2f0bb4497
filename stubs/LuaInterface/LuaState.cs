// Stand-in for LuaInterface.LuaState (the LuaInterface library); hands on to NLua.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LuaInterface
{
    /// <summary>
    /// A Lua interpreter. Values come back as LuaInterface types: numbers as double (Lua 5.1 had no
    /// integers), tables as LuaTable, functions as LuaFunction. C# methods that Lua calls may take
    /// LuaTable / LuaFunction parameters. Errors of the script are thrown as LuaException.
    /// </summary>
    public partial class LuaState : IDisposable
    {
        private NLua.Lua mLua;

        public LuaState()
        {
            mLua = new NLua.Lua();
            mLua.State.Encoding = System.Text.Encoding.UTF8;
            // NLua builds a LuaTableImpl for a Lua table passed to a LuaTable parameter.
            mLua.RegisterLuaClassType(typeof(LuaTable), typeof(LuaTableImpl));
            RegisterExtractors(mLua);
        }

        /// <summary>Runs a chunk and returns what it returns.</summary>
        public object[] DoString(string chunk)
        {
            return DoString(chunk, "chunk");
        }

        public object[] DoString(string chunk, string chunkName)
        {
            try
            {
                return Wrap(mLua.DoString(chunk, chunkName));
            }
            catch (NLua.Exceptions.LuaException e)
            {
                throw new LuaException(e.Message, e);
            }
        }

        /// <summary>The global (dotted path allowed); null when absent.</summary>
        public object this[string fullPath]
        {
            get { return Wrap(mLua[fullPath]); }
            set { mLua[fullPath] = Unwrap(value); }
        }

        /// <summary>The function at fullPath, or null when there is none.</summary>
        public LuaFunction GetFunction(string fullPath)
        {
            return this[fullPath] as LuaFunction;
        }

        /// <summary>The number at fullPath; LuaException when it is absent or not a number.</summary>
        public double GetNumber(string fullPath)
        {
            object o = this[fullPath];
            if (o is double)
            {
                return (double)o;
            }
            throw new LuaException(fullPath + " is not a number");
        }

        /// <summary>The string at fullPath (numbers as text), or null when absent.</summary>
        public string GetString(string fullPath)
        {
            object o = this[fullPath];
            return o == null ? null : o.ToString();
        }

        public void Dispose()
        {
            if (mLua != null)
            {
                mLua.Dispose();
                mLua = null;
            }
        }

        internal static object Wrap(object o)
        {
            if (o == null)
            {
                return null;
            }
            if (o is long)
            {
                return (double)(long)o;
            }
            if (o is NLua.LuaTable)
            {
                return new LuaTableImpl((NLua.LuaTable)o);
            }
            if (o is NLua.LuaFunction)
            {
                return new LuaFunction((NLua.LuaFunction)o);
            }
            return o;
        }

        internal static object[] Wrap(object[] values)
        {
            if (values == null)
            {
                return null;
            }
            object[] ret = new object[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                ret[i] = Wrap(values[i]);
            }
            return ret;
        }

        internal static object Unwrap(object o)
        {
            if (o is LuaTableImpl)
            {
                return ((LuaTableImpl)o).Inner;
            }
            if (o is LuaFunction)
            {
                return ((LuaFunction)o).Inner;
            }
            return o;
        }

        internal static object[] Unwrap(object[] values)
        {
            if (values == null)
            {
                return new object[0];
            }
            object[] ret = new object[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                ret[i] = Unwrap(values[i]);
            }
            return ret;
        }

        /// <summary>
        /// NLua converts a Lua argument for a C# parameter through a table of extractors by type;
        /// replaces the one for object parameters so that tables and functions arrive as the
        /// LuaInterface wrappers.
        /// </summary>
        private static void RegisterExtractors(NLua.Lua lua)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            FieldInfo translatorField = typeof(NLua.Lua).GetField("_translator", flags);
            object translator = translatorField == null ? null : translatorField.GetValue(lua);
            FieldInfo checkerField = translator == null ? null : translator.GetType().GetField("typeChecker", flags);
            object checker = checkerField == null ? null : checkerField.GetValue(translator);
            FieldInfo mapField = checker == null ? null : checker.GetType().GetField("_extractValues", flags);
            System.Collections.IDictionary map = mapField == null ? null : mapField.GetValue(checker) as System.Collections.IDictionary;
            if (map == null)
            {
                throw new InvalidOperationException("This NLua version has no argument extractor table");
            }
            Type extractType = mapField.FieldType.GetGenericArguments()[1];
            AddWrapped(map, extractType, typeof(object), map[typeof(object)]);
        }

        private static void AddWrapped(System.Collections.IDictionary map, Type extractType, Type key, object inner)
        {
            if (inner == null)
            {
                return;
            }
            WrappingExtractor w = new WrappingExtractor((Delegate)inner);
            MethodInfo m = typeof(WrappingExtractor).GetMethod("Extract");
            map[key] = Delegate.CreateDelegate(extractType, w, m);
        }

        private sealed class WrappingExtractor
        {
            private readonly Delegate mInner;

            public WrappingExtractor(Delegate inner)
            {
                mInner = inner;
            }

            public object Extract(KeraLua.Lua state, int stackPos)
            {
                object o = mInner.DynamicInvoke(state, stackPos);
                if (o is long)
                {
                    return o;
                }
                return Wrap(o);
            }
        }
    }
}

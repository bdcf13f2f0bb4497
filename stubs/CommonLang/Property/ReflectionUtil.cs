// Stand-in for CommonLang.Property.ReflectionUtil (the maker's utility library): type scans and creation.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CommonLang.Property
{
    public static partial class ReflectionUtil
    {
        /// <summary>The concrete (non-abstract, non-interface) types of assembly assignable to parent, parent excluded.</summary>
        public static IEnumerable<Type> GetNoneVirtualSubTypes(Type parent, Assembly assembly)
        {
            List<Type> ret = new List<Type>();
            foreach (Type t in assembly.GetTypes())
            {
                if (t != parent && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters && parent.IsAssignableFrom(t))
                {
                    ret.Add(t);
                }
            }
            return ret;
        }

        /// <summary>A new instance through the parameterless constructor (non-public included).</summary>
        public static object CreateInstance(Type type)
        {
            return Activator.CreateInstance(type, true);
        }
    }
}

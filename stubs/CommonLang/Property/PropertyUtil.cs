// Stand-in for CommonLang.Property.PropertyUtil (the maker's utility library): attribute lookups by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace CommonLang.Property
{
    /// <summary>A field marked with attribute A whose value is a V, and the object holding it.</summary>
    public partial class TFieldAttributeValue<A, V> where A : Attribute
    {
        public A Attribute;
        public V Value;
        public FieldInfo Field;
        public object FieldOwner;
    }

    public static partial class PropertyUtil
    {
        /// <summary>The first attribute T on member (inherited ones included), or null.</summary>
        public static T GetAttribute<T>(MemberInfo member) where T : Attribute
        {
            if (member == null)
            {
                return null;
            }
            return (T)Attribute.GetCustomAttribute(member, typeof(T), true);
        }

        /// <summary>
        /// Walks obj and every object reachable through its public and private instance fields
        /// (lists, arrays and dictionaries included, each object once) and adds every field marked
        /// with A whose value is a V.
        /// </summary>
        public static void CollectFieldAttributeValuesGeneric<A, V>(object obj, List<TFieldAttributeValue<A, V>> result) where A : Attribute
        {
            HashSet<object> seen = new HashSet<object>(new RefEq());
            Collect(obj, result, seen);
        }

        private static void Collect<A, V>(object obj, List<TFieldAttributeValue<A, V>> result, HashSet<object> seen) where A : Attribute
        {
            if (obj == null || IsLeaf(obj.GetType()) || !seen.Add(obj))
            {
                return;
            }
            if (obj is IDictionary)
            {
                foreach (DictionaryEntry e in (IDictionary)obj)
                {
                    Collect(e.Key, result, seen);
                    Collect(e.Value, result, seen);
                }
                return;
            }
            if (obj is IEnumerable)
            {
                foreach (object e in (IEnumerable)obj)
                {
                    Collect(e, result, seen);
                }
                return;
            }
            for (Type t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(obj);
                    A attr = (A)Attribute.GetCustomAttribute(field, typeof(A), true);
                    if (attr != null && value is V)
                    {
                        TFieldAttributeValue<A, V> fv = new TFieldAttributeValue<A, V>();
                        fv.Attribute = attr;
                        fv.Value = (V)value;
                        fv.Field = field;
                        fv.FieldOwner = obj;
                        result.Add(fv);
                    }
                    Collect(value, result, seen);
                }
            }
        }

        private static bool IsLeaf(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t.IsPointer
                || typeof(Delegate).IsAssignableFrom(t) || typeof(MemberInfo).IsAssignableFrom(t);
        }

        private class RefEq : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(object o)
            {
                return RuntimeHelpers.GetHashCode(o);
            }
        }
    }
}

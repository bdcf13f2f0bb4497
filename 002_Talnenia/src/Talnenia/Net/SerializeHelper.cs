/*
 * Makes deep copies by reflection, keeping a reference-keyed map from each object already seen to
 * its copy, so shared references and cycles come out as one copy. Clone starts the map empty, and
 * Copy sorts each value: leaves are returned as they are, arrays are cloned and then have their
 * elements copied by CopyElements, and other objects are built empty and filled field by field.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Talnenia.Net
{
    /// <summary>
    /// Deep copies of received messages, kept after the message itself is reused or dropped.
    /// </summary>
    public static class SerializeHelper
    {
        /// <summary>
        /// A copy of the object and of every object it reaches through its fields (lists, arrays,
        /// the header...), shared references and cycles kept as they were. Strings, delegates,
        /// reflection objects and engine objects (UnityEngine.Object) are shared, not copied.
        /// </summary>
        public static T Clone<T>(T obj)
        {
            return (T)Copy(obj, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
        }

        private static object Copy(object obj, Dictionary<object, object> done)
        {
            if (obj == null)
            {
                return null;
            }
            Type type = obj.GetType();
            if (type.IsPrimitive || type.IsEnum || obj is string || obj is Delegate || obj is MemberInfo || obj is Pointer || obj is UnityEngine.Object)
            {
                return obj;
            }
            object copy;
            // Value types are boxed afresh on each read, so only reference types are looked up and
            // recorded.
            if (!type.IsValueType && done.TryGetValue(obj, out copy))
            {
                return copy;
            }
            if (type.IsArray)
            {
                Array source = (Array)obj;
                Array array = (Array)source.Clone();
                // Recorded before its elements are copied, so an element that leads back to this
                // array gets the new array.
                done[obj] = array;
                Type element = type.GetElementType();
                // Primitive, enum and string elements are already right after Array.Clone.
                if (!element.IsPrimitive && !element.IsEnum && element != typeof(string))
                {
                    int[] index = new int[array.Rank];
                    CopyElements(source, array, 0, index, done);
                }
                return array;
            }
            // No constructor runs, so field initializers such as Protocol.header are not run; the
            // loop below sets every field.
            copy = type.IsValueType ? obj : RuntimeHelpers.GetUninitializedObject(type);
            if (!type.IsValueType)
            {
                // Recorded before the fields are copied, so a cycle back to obj resolves to this
                // copy.
                done[obj] = copy;
            }
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                // DeclaredOnly on each base type in turn also reaches the base classes' private
                // fields.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(copy, Copy(f.GetValue(obj), done));
                }
            }
            return copy;
        }

        private static void CopyElements(Array source, Array target, int dim, int[] index, Dictionary<object, object> done)
        {
            // Bounds are read per dimension, since an array need not start at 0.
            int lower = source.GetLowerBound(dim);
            int upper = source.GetUpperBound(dim);
            for (int i = lower; i <= upper; i++)
            {
                // index holds the position in every dimension, and only the last dimension copies.
                index[dim] = i;
                if (dim + 1 < source.Rank)
                {
                    CopyElements(source, target, dim + 1, index, done);
                }
                else
                {
                    target.SetValue(Copy(source.GetValue(index), done), index);
                }
            }
        }
    }
}

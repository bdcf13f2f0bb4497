// Stand-in for Unity's object cloning behind Object.Instantiate (UnityEngine); not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject tree with its components: the fields of the scripts are copied shallowly, and references
    /// to objects/components inside the copied tree are pointed at their copies (also inside arrays and lists).
    /// </summary>
    internal static class Cloner
    {
        private static readonly MethodInfo s_MemberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcGo == null && srcComp != null) srcGo = srcComp.gameObject;
            if (srcGo == null)
            {
                // an asset (Material, Texture, TextAsset...): a plain copy
                Object copy = (Object)s_MemberwiseClone.Invoke(original, null);
                // The copy comes from MemberwiseClone, so the asset's reference fields are shared
                // with the original, whereas Unity duplicates the asset's data.
                copy.m_InstanceId = Object.NextInstanceId();
                copy.m_Destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefComparer());
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(srcGo, null, map, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, map);
            }
            Transform rt = root.transform;
            if (parent != null)
            {
                rt.SetParent(parent, false);
            }
            if (setPose)
            {
                rt.position = position;
                rt.rotation = rotation;
            }
            // Awake/OnEnable of the copies, once the whole tree exists
            if (root.activeInHierarchy)
            {
                Engine.OnHierarchyActiveChanged(root, true);
            }
            if (srcComp != null)
            {
                Object mapped;
                return map.TryGetValue(srcComp, out mapped) ? mapped : null;
            }
            return root;
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.isStatic = src.isStatic;
            dst.hideFlags = src.hideFlags;
            Transform st = src.transform;
            Transform dt = dst.transform;
            if (parent != null)
            {
                Engine.UnregisterRoot(dst);
                dt.m_Parent = parent;
                parent.m_Children.Add(dt);
            }
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            map[src] = dst;
            map[st] = dt;
            foreach (Component c in src.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = Engine.CreateComponentInstance(c.GetType());
                copy.m_GameObject = dst;
                dst.m_Components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.m_Children.ToArray())
            {
                if (!child.m_Destroyed) CloneTree(child.gameObject, dt, map, pairs);
            }
            return dst;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            Behaviour sb = src as Behaviour;
            if (sb != null) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component); t = t.BaseType)
            {
                // Every instance field declared by the script types is copied, private and
                // non-serialized ones too. Anything other than an Object, a one-dimensional Object
                // array or a List of Objects is shared by reference. Unity copies through
                // serialization instead, so it leaves non-serialized fields at their defaults and
                // gives serializable nested classes their own copies.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(src);
                    f.SetValue(dst, Remap(v, map));
                }
            }
            if (dst is Renderer)
            {
                // a copy shares the materials until it asks for its own (renderer.material)
                ((Renderer)dst).m_Instanced = false;
            }
            if (dst is MonoBehaviour)
            {
                Engine.RegisterBehaviour((MonoBehaviour)dst);
            }
        }

        private static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : v;
            }
            Array arr = v as Array;
            if (arr != null && arr.Rank == 1 && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
            {
                Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)
                && typeof(Object).IsAssignableFrom(vt.GetGenericArguments()[0]))
            {
                IList list = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)v) list.Add(Remap(item, map));
                return list;
            }
            return v;
        }

        private sealed class RefComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }

            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }

    public static partial class Engine
    {
        internal static void RegisterBehaviour(MonoBehaviour mb)
        {
            if (!s_Behaviours.Contains(mb)) s_Behaviours.Add(mb);
        }
    }
}

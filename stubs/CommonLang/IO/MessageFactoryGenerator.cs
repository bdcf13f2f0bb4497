// Stand-in for CommonLang.IO.MessageFactoryGenerator (the maker's utility library): the id <-> type table of messages.
using System;
using System.Collections.Generic;
using System.Reflection;
using CommonLang.IO.Attribute;
using CommonLang.Log;

namespace CommonLang.IO
{
    /// <summary>
    /// Registers every IExternalizable type marked [MessageType(id)]. OutputStream.PutExt writes a
    /// registered object under its id and InputStream.GetExt creates it back from the id. Two types
    /// under one id: the first registered keeps it and the second is reported as an error.
    /// </summary>
    public partial class MessageFactoryGenerator : IExternalizableFactory
    {
        private static readonly Logger log = LoggerFactory.GetLogger("MessageFactoryGenerator");

        private readonly Dictionary<int, Type> mIdToType = new Dictionary<int, Type>();
        private readonly Dictionary<Type, int> mTypeToId = new Dictionary<Type, int>();

        /// <summary>Registers the marked types of each assembly.</summary>
        public void RegistAssembly(params Assembly[] assemblies)
        {
            foreach (Assembly assembly in assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && !t.IsAbstract && typeof(IExternalizable).IsAssignableFrom(t))
                    {
                        MessageTypeAttribute attr = (MessageTypeAttribute)System.Attribute.GetCustomAttribute(t, typeof(MessageTypeAttribute), false);
                        if (attr != null)
                        {
                            RegistType(t, attr.MessageCode);
                        }
                    }
                }
            }
        }

        /// <summary>Registers type under id; false when the id or type is taken already.</summary>
        public bool RegistType(Type type, int id)
        {
            Type old;
            if (mIdToType.TryGetValue(id, out old))
            {
                if (old != type)
                {
                    log.Error("Message id " + id + " of " + type.FullName + " is taken by " + old.FullName);
                }
                return false;
            }
            if (mTypeToId.ContainsKey(type))
            {
                return false;
            }
            mIdToType[id] = type;
            mTypeToId[type] = id;
            return true;
        }

        public int GetTypeID(Type type)
        {
            int id;
            return mTypeToId.TryGetValue(type, out id) ? id : 0;
        }

        public Type GetTypeByID(int typeID)
        {
            Type type;
            return mIdToType.TryGetValue(typeID, out type) ? type : null;
        }
    }
}

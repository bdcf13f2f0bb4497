using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
    /// <summary>
    /// Log forms of message ids, and the model names of the professions (1 warrior "zs",
    /// 2 assassin "ck", 3 mage "ss").
    /// </summary>
    public static class NetConstant
    {
        private static readonly object m_Lock = new object();
        private static Dictionary<ushort, string> m_Names;

        /// <summary>
        /// "0x" and the id in hex without padding, e.g. 0x1008.
        /// </summary>
        public static string DecToHex(ushort id)
        {
            return "0x" + id.ToString("X");
        }

        /// <summary>
        /// The hex id and the name of the message class that has it, e.g. "0x1008 GameServerLoginRequest";
        /// the hex id alone when no class has it.
        /// </summary>
        public static string MsgIdToString(ushort id)
        {
            string name;
            if (GetNames().TryGetValue(id, out name))
            {
                return DecToHex(id) + " " + name;
            }
            return DecToHex(id);
        }

        private static Dictionary<ushort, string> GetNames()
        {
            lock (m_Lock)
            {
                if (m_Names != null)
                {
                    return m_Names;
                }
                Dictionary<ushort, string> names = new Dictionary<ushort, string>();
                foreach (Type t in typeof(Protocol).Assembly.GetTypes())
                {
                    if (t.IsAbstract || !typeof(Protocol).IsAssignableFrom(t) || t.GetConstructor(Type.EmptyTypes) == null)
                    {
                        continue;
                    }
                    try
                    {
                        Protocol p = (Protocol)Activator.CreateInstance(t);
                        ushort id = p.MessageId();
                        // Several classes can share an id; the first one found names it.
                        if (!names.ContainsKey(id))
                        {
                            names.Add(id, t.Name);
                        }
                    }
                    catch (Exception)
                    {
                        // A class that can't be built here is left out of the log names.
                    }
                }
                m_Names = names;
                return m_Names;
            }
        }

        /// <summary>
        /// The model (resource) prefix of a profession; "" for an unknown one.
        /// </summary>
        public static string GetResNameByProf(int prof)
        {
            switch (prof)
            {
                case 1:
                    return "zs";
                case 2:
                    return "ck";
                case 3:
                    return "ss";
            }
            return string.Empty;
        }

        /// <summary>
        /// The mage holds the default weapon in the left hand; other professions have none there.
        /// </summary>
        public static string GetDefaultLeftWeaponNameByProf(int prof)
        {
            return prof == 3 ? "weapon2001" : string.Empty;
        }

        /// <summary>
        /// Warrior and assassin hold the default weapon in the right hand; the mage has none there.
        /// </summary>
        public static string GetDefaultRightWeaponNameByProf(int prof)
        {
            return (prof == 1 || prof == 2) ? "weapon0001" : string.Empty;
        }
    }
}

using System;
using System.Collections;
using System.Reflection;
using Talnenia.Net;
using UnityEngine;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>
    /// A job's system created as GameSystem.StartSystem creates it, on the client that the Jobs
    /// collection's JobClient fixture makes. Answers reach the systems through GameSystem's own
    /// dispatch.
    /// </summary>
    public static class JobSystems
    {
        private static readonly object s_Lock = new object();
        private static bool s_Started;

        /// <summary>Tests that share the client's static state run in this collection.</summary>
        public const string Collection = "Jobs";

        /// <summary>The client is made by the Jobs collection's JobClient fixture.</summary>
        public static void Start()
        {
        }

        /// <summary>
        /// The system of type T, made as StartSystem makes each one (Activator, Init, then kept in
        /// GameSystem's table under its type name), once per process.
        /// </summary>
        public static T System<T>() where T : GameSystemBase
        {
            Start();
            lock (s_Lock)
            {
                Hashtable table = (Hashtable)typeof(GameSystem).GetField("mSystemsHash", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameSystem.GetInstance());
                if (!table.ContainsKey(typeof(T).ToString()))
                {
                    GameSystemBase gsb = (GameSystemBase)Activator.CreateInstance(typeof(T));
                    gsb.Init();
                    table[typeof(T).ToString()] = gsb;
                }
                return GameSystem.GetGameSystem<T>();
            }
        }

        /// <summary>
        /// Delivers a server answer as the region's receive path does: the message is built by
        /// ProtocolFactory from its id, parsed from the wire bytes, counted by NetModule and handed
        /// to every system.
        /// </summary>
        public static Protocol Deliver(ushort id, Action<FieldStream> body)
        {
            FieldStream fs = new FieldStream();
            body(fs);
            Protocol p = ProtocolFactory.createProtocol(id);
            Assert.NotNull(p);
            p.parseBytes(fs.toBytes(), 0);
            NetModule.ReviceProtocol(p);
            GameSystem.RecvDataEventHandler(p);
            return p;
        }
    }
}

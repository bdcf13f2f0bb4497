using System;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>
    /// The client of the Jobs collection (JobClient) seen from a test: a job's system as
    /// GameSystem made it, what the client sent, and a server answer delivered through the
    /// region's receive path.
    /// </summary>
    public static class JobSystems
    {
        /// <summary>Tests that share the client's static state run in this collection.</summary>
        public const string Collection = "Jobs";

        /// <summary>The client is made by the collection's JobClient fixture.</summary>
        public static void Start()
        {
            Assert.NotNull(JobClient.Current);
        }

        /// <summary>The body of the next message of that id the client sent, read off the wire.</summary>
        public static FieldStream Sent(ushort id)
        {
            return JobClient.Current.Sent(id);
        }

        /// <summary>The whole body of the next message of that id the client sent.</summary>
        public static byte[] SentBytes(ushort id)
        {
            return Sent(id).toBytes();
        }

        /// <summary>The system of type T, made by GameSystem.InitSystem.</summary>
        public static T System<T>() where T : GameSystemBase
        {
            return JobClient.Sys<T>();
        }

        /// <summary>
        /// Delivers a server answer as the region's receive path does: the message is built by
        /// ProtocolFactory from its id, parsed from the wire bytes, counted by NetModule and handed
        /// to every system.
        /// </summary>
        public static Protocol Deliver(ushort id, Action<FieldStream> body)
        {
            return Deliver(id, 0, body);
        }

        /// <summary>The same with the header's option byte (0 is success) set as the server sets it.</summary>
        public static Protocol Deliver(ushort id, byte opt, Action<FieldStream> body)
        {
            FieldStream fs = new FieldStream();
            body(fs);
            Protocol p = ProtocolFactory.createProtocol(id);
            Assert.NotNull(p);
            p.SetOpt(opt);
            p.parseBytes(fs.toBytes(), 0);
            NetModule.ReviceProtocol(p);
            GameSystem.RecvDataEventHandler(p);
            return p;
        }
    }
}

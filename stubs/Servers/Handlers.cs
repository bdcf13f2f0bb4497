// Stand-in for the game server: the table of request handlers; not the real server.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Servers
{
    /// <summary>
    /// Marks a GameSession method that answers a request: by its class name as Data/protocol names
    /// it (compared as ProtocolTable.Find does) or by its message id. The method takes
    /// (Frame request, FieldReader body).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class RequestAttribute : Attribute
    {
        public readonly string Name;
        public readonly int Id = -1;

        public RequestAttribute(string name)
        {
            Name = name;
        }

        public RequestAttribute(int id)
        {
            Id = id;
        }
    }

    /// <summary>Marks a GameSession method (no parameters) run when the role has entered the city.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class OnEnterCityAttribute : Attribute
    {
    }

    public partial class GameServer
    {
        /// <summary>One lock for the state of every role: requests of all sessions run under it.</summary>
        public readonly object StateLock = new object();

        private Dictionary<int, MethodInfo> mHandlers;
        private List<MethodInfo> mEnterCity;

        /// <summary>The handler of a request id, or null (then the paired generic answer is sent).</summary>
        public MethodInfo HandlerOf(int request)
        {
            if (mHandlers == null)
            {
                FindHandlers();
            }
            MethodInfo m;
            return mHandlers.TryGetValue(request, out m) ? m : null;
        }

        public List<MethodInfo> EnterCityHandlers()
        {
            if (mEnterCity == null)
            {
                FindHandlers();
            }
            return mEnterCity;
        }

        private void FindHandlers()
        {
            Dictionary<int, MethodInfo> handlers = new Dictionary<int, MethodInfo>();
            List<MethodInfo> enter = new List<MethodInfo>();
            foreach (MethodInfo m in typeof(GameSession).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (RequestAttribute a in m.GetCustomAttributes<RequestAttribute>())
                {
                    int id = a.Id;
                    if (a.Name != null)
                    {
                        ProtocolRow row = mTable.Find(a.Name);
                        id = row == null ? -1 : row.Request;
                    }
                    if (id < 0)
                    {
                        Console.Error.WriteLine("game: Data/protocol has no request " + a.Name + " for " + m.Name);
                        continue;
                    }
                    handlers[id] = m;
                }
                if (m.GetCustomAttribute<OnEnterCityAttribute>() != null)
                {
                    enter.Add(m);
                }
            }
            mEnterCity = enter;
            mHandlers = handlers;
        }

        /// <summary>The sessions whose account has a role, other than the given one.</summary>
        public List<GameSession> OtherSessions(GameSession except)
        {
            List<GameSession> list = new List<GameSession>();
            lock (mSessions)
            {
                foreach (GameSession s in mSessions)
                {
                    if (s != except && s.Role != null)
                    {
                        list.Add(s);
                    }
                }
            }
            return list;
        }

        /// <summary>The session playing a role, or null when it is not online.</summary>
        public GameSession SessionOf(long roleId)
        {
            lock (mSessions)
            {
                foreach (GameSession s in mSessions)
                {
                    Role r = s.Role;
                    if (r != null && r.RoleId == roleId)
                    {
                        return s;
                    }
                }
            }
            return null;
        }
    }

    public partial class GameSession
    {
        public GameServer Server { get { return mServer; } }

        /// <summary>The role of the logged-in account, or null.</summary>
        public Role Role { get { return mAccount == null ? null : mServer.Accounts.RoleOf(mAccount); } }

        /// <summary>Sends the response Data/protocol pairs with the request.</summary>
        public void Reply(Frame request, byte option, FieldWriter body)
        {
            int response = mServer.Table.ResponseOf(request.Type);
            if (response < 0)
            {
                Console.Error.WriteLine("game: Data/protocol pairs no response with " + request.Type);
                return;
            }
            Send((ushort)response, option, body == null ? null : body.ToBytes());
        }

        /// <summary>Refuses the request with a Message (text id of language.csv, its arguments).</summary>
        public void Refuse(Frame request, int textId, params string[] args)
        {
            Reply(request, 1, new FieldWriter().Message(textId, args));
        }

        /// <summary>Runs the request's handler; false when it has none.</summary>
        private bool Dispatch(Frame f, FieldReader r)
        {
            MethodInfo m = mServer.HandlerOf(f.Type);
            if (m == null)
            {
                return false;
            }
            lock (mServer.StateLock)
            {
                Invoke(m, new object[] { f, r });
            }
            return true;
        }

        private void RunEnterCity()
        {
            foreach (MethodInfo m in mServer.EnterCityHandlers())
            {
                lock (mServer.StateLock)
                {
                    Invoke(m, new object[0]);
                }
            }
        }

        private void Invoke(MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine("game: " + m.Name + ": " + e.InnerException);
            }
        }
    }
}

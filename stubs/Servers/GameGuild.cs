// Stand-in for the game server's guilds; not the real server.
using System.Collections.Generic;

namespace Servers
{
    /// <summary>A guild and its members (role id, rank).</summary>
    public class Guild
    {
        public long Id;
        public string Name = string.Empty;
        public Dictionary<long, byte> Members = new Dictionary<long, byte>();
    }

    public partial class Role
    {
        public Guild Guild;
    }

    public partial class GameSession
    {
        private static bool SameGuild(Role a, Role b)
        {
            return a != null && b != null && a.Guild != null && a.Guild == b.Guild;
        }
    }
}

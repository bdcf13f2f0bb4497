// Stand-in for the game server's teams; not the real server.
using System.Collections.Generic;

namespace Servers
{
    /// <summary>A team: its leader first, then the members in the order they joined.</summary>
    public class Team
    {
        public long Id;
        public List<long> Members = new List<long>();
    }

    public partial class Role
    {
        public Team Team;
    }

    public partial class GameSession
    {
        private static bool SameTeam(Role a, Role b)
        {
            return a != null && b != null && a.Team != null && a.Team == b.Team;
        }
    }
}

// Stand-in for the game server's mounts (list, call, ride, train); not the real server.
using System.Collections.Generic;

namespace Servers
{
    /// <summary>A mount the role has called: level, star, colour, ridden.</summary>
    public partial class MountState
    {
        public short Level;
        public byte Star;
        public byte Color = 1;
        public bool Ridden;
    }

    public partial class Role
    {
        /// <summary>The role's mounts by mount.csv id.</summary>
        public Dictionary<int, MountState> Mounts = new Dictionary<int, MountState>();
    }

    public partial class GameSession
    {
        public const int TextMountGot = 96063;
        public const int TextMountRidden = 96064;
        public const int TextMountTrained = 96065;

        /// <summary>MountsListResponse: byte count, then each mount.csv row as MountInfo (the role's state where it has the mount).</summary>
        [Request("MountsListRequest")]
        private void OnMountList(Frame f, FieldReader r)
        {
            List<Dictionary<string, string>> rows = ClientTables.Rows("mount");
            FieldWriter w = new FieldWriter().Byte((byte)rows.Count);
            foreach (Dictionary<string, string> row in rows)
            {
                int id = ClientTables.Int(row, "mountId");
                MountState m;
                bool have = Role.Mounts.TryGetValue(id, out m);
                m = m ?? new MountState();
                w.Int(id).Short(m.Level).Byte(m.Star).Byte(m.Color).Byte((byte)(m.Ridden ? 1 : 0)).Byte((byte)(have ? 1 : 0)).Short(0).Byte(0);
            }
            Reply(f, 0, w);
        }

        /// <summary>MountGetRequest: int mount id; the mount is called for its mountSpall tokens.</summary>
        [Request("MountGetRequest")]
        private void OnMountGet(Frame f, FieldReader r)
        {
            int id = r.Int();
            Dictionary<string, string> row = ClientTables.Row("mount", "mountId", id);
            if (row == null || Role.Mounts.ContainsKey(id))
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            if (!PayOrRefuse(f, row["mountSpall"]))
            {
                return;
            }
            Role.Mounts[id] = new MountState();
            Reply(f, 0, new FieldWriter().Int(id).Short((short)Role.CountOf(ClientTables.Int(row, "spallId"))).Message(TextMountGot));
        }

        /// <summary>MountRideRequest: int mount id; that mount is ridden, the others not.</summary>
        [Request("MountRideRequest")]
        private void OnMountRide(Frame f, FieldReader r)
        {
            int id = r.Int();
            if (!Role.Mounts.ContainsKey(id))
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            foreach (KeyValuePair<int, MountState> m in Role.Mounts)
            {
                m.Value.Ridden = m.Key == id && !m.Value.Ridden;
            }
            Reply(f, 0, new FieldWriter().Message(TextMountRidden));
        }

        /// <summary>MountUpgradeRequest: int mount id; one level up for the next mountDomes row's needItem.</summary>
        [Request("MountUpgradeRequest")]
        private void OnMountUpgrade(Frame f, FieldReader r)
        {
            int id = r.Int();
            MountState m;
            Dictionary<string, string> next = null;
            if (Role.Mounts.TryGetValue(id, out m))
            {
                next = ClientTables.Row("mountDomes", "mountDomesLv", m.Level + 1);
            }
            if (next == null)
            {
                Refuse(f, TextNoSuchItem);
                return;
            }
            if (!PayOrRefuse(f, next["needItem"]))
            {
                return;
            }
            m.Level++;
            Reply(f, 0, new FieldWriter().Int(id).Short(m.Level).Message(TextMountTrained, m.Level.ToString()));
        }
    }
}

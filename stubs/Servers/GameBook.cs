// Stand-in for the game server's "get stronger" handbook: entries of the client's gameHelp.csv; not the real server.
using System.Collections.Generic;

namespace Servers
{
    public partial class GameSession
    {
        public const ushort BookPowerMiniResponse = 4421;

        /// <summary>
        /// The handbook's power entries (gameHelp.csv type 1) keyed by gameHelpId, each with its
        /// items and whether the role holds them (no power is kept: 0). Then the mini handbook
        /// (BookPowerMiniResponse type 2) with the resource entries (type 2), which the city opens
        /// the next time its HUD shows.
        /// </summary>
        [Request("BookPower")]
        private void BookPower(Frame f, FieldReader r)
        {
            Role role = Role;
            List<Dictionary<string, string>> power = new List<Dictionary<string, string>>();
            List<int> resource = new List<int>();
            foreach (Dictionary<string, string> row in ClientTables.Rows("gameHelp"))
            {
                if (ClientTables.Int(row, "gameHelpType") == 1)
                {
                    power.Add(row);
                }
                else if (ClientTables.Int(row, "gameHelpType") == 2)
                {
                    resource.Add(ClientTables.Int(row, "gameHelpId"));
                }
            }
            FieldWriter w = new FieldWriter().Byte((byte)power.Count);
            foreach (Dictionary<string, string> row in power)
            {
                string[] items = row["gameHelpItem"].Split(';');
                w.Int(ClientTables.Int(row, "gameHelpId")).Int(0).Byte(0).Byte((byte)items.Length);
                foreach (string item in items)
                {
                    int id = int.Parse(item.Split(',')[0]);
                    w.Int(id).Byte((byte)(role.CountOf(id) > 0 ? 1 : 0));
                }
            }
            Reply(f, 0, w);
            if (resource.Count > 0)
            {
                FieldWriter mini = new FieldWriter().Byte((byte)resource.Count).Byte(2);
                foreach (int id in resource)
                {
                    mini.Int(id);
                }
                Send(BookPowerMiniResponse, 0, mini.ToBytes());
            }
        }
    }
}

// Stand-in for the game server's material sources and download rewards (resPart.csv); not the real server.
using System.Collections.Generic;

namespace Servers
{
    public partial class Role
    {
        /// <summary>Resource parts (resPart.csv) whose download reward was claimed.</summary>
        public HashSet<int> ResRewardsTaken = new HashSet<int>();
    }

    public partial class GameSession
    {
        public const ushort ResourceGuideNotify = 0x1001;
        public const ushort ResRewardNotify = 0x1029;
        public const int MsgResRewardTaken = 102000;
        public const int MsgNoResReward = 102001;
        /// <summary>Message code (Data/TextConstant) of the guide's line: "You need more {0}." with the material's name.</summary>
        public const short CodeMaterialShort = 1002;

        /// <summary>
        /// The sources of a material the role lacks, as a list guide (guideType 2): the bag and the
        /// mall (FeedBackSysType 3, 16); the mall usable only when it sells the material (autoShop.csv),
        /// the panel disables a source flagged 0.
        /// </summary>
        public void SendMaterialGuide(int itemId)
        {
            Dictionary<string, string> item = ClientTables.Row("item", "itemId", itemId);
            if (item == null || item["itemType"] == "1")
            {
                return;
            }
            FieldWriter w = new FieldWriter().Byte(2).Short(CodeMaterialShort).Byte(1).String(ClientTables.Row("language", "id", item["itemName"])["Text"]).Byte(2);
            w.Byte(1).String("bag").Byte(3).Byte(0);
            w.Byte((byte)(ClientTables.Row("autoShop", "itemId", itemId) != null ? 1 : 0)).String("mall").Byte(16).Byte(0);
            Send(ResourceGuideNotify, 0, w.ToBytes());
        }

        /// <summary>The first resource part with a download reward the role has not claimed.</summary>
        private Dictionary<string, string> ResRewardPart()
        {
            foreach (Dictionary<string, string> row in ClientTables.Rows("resPart"))
            {
                if (!string.IsNullOrEmpty(row["downloadReward"]) && !Role.ResRewardsTaken.Contains(ClientTables.Int(row, "resPartId")))
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// The download reward waiting for the role, sent before the map so that the client holds it
        /// when it enters the city (it shows a reward notify on the next city entry).
        /// </summary>
        private void SendResReward()
        {
            Dictionary<string, string> part = ResRewardPart();
            if (part != null)
            {
                Send(ResRewardNotify, 0, new FieldWriter().Int(ClientTables.Int(part, "resPartId")).ToBytes());
            }
        }

        /// <summary>Claim: the part's downloadReward items ("id,count;...") go to the bag/money.</summary>
        [Request("ResGetRewardRequest")]
        private void ResGetReward(Frame f, FieldReader r)
        {
            Dictionary<string, string> part = ResRewardPart();
            if (part == null)
            {
                Refuse(f, MsgNoResReward);
                return;
            }
            Role.ResRewardsTaken.Add(ClientTables.Int(part, "resPartId"));
            foreach (string reward in part["downloadReward"].Split(';'))
            {
                string[] pair = reward.Split(',');
                Role.AddItem(int.Parse(pair[0]), int.Parse(pair[1]));
            }
            SendBagChanges();
            SendMoney();
            Reply(f, 0, new FieldWriter().Message(MsgResRewardTaken));
        }
    }
}

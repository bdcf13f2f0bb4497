// Stand-in for the game server's equipment draw (its info, one draw) and the guide that leads to it; not the real server.
using System;
using System.Collections.Generic;

namespace Servers
{
    public partial class Role
    {
        /// <summary>When the next free equipment draw is due.</summary>
        public DateTime FreeDrawAt = DateTime.MinValue;
    }

    public partial class GameSession
    {
        public const int TextNoEquipmentToDecompose = 96160;
        /// <summary>Message codes (Data/TextConstant, read by HerosComAny.ComCode): too few diamonds, no equipment.</summary>
        public const short CodeNoDiamond = 1001;
        public const short CodeNoEquipment = 1003;

        /// <summary>
        /// The source of equipment as a list guide (guideType 2): one usable entry, the equipment
        /// draw (FeedBackSysType 10, which EquipExtractionSystem takes).
        /// </summary>
        public void SendDrawGuide()
        {
            FieldWriter w = new FieldWriter().Byte(2).Short(CodeNoEquipment).Byte(0).Byte(1);
            w.Byte(1).String("extract").Byte(10).Byte(0);
            Send(ResourceGuideNotify, 0, w.ToBytes());
        }

        /// <summary>Seconds to the next free draw (0: free now).</summary>
        private int FreeDrawIn()
        {
            return Math.Max(0, (int)Math.Ceiling((Role.FreeDrawAt - DateTime.UtcNow).TotalSeconds));
        }

        /// <summary>equip.csv's base property columns by the client's prop key (TextConstant.PropTypeToString: 1 HP, 2 attack, 3 defence, 6 armour break, 7 crit resistance, 8 crit).</summary>
        private static readonly string[] sDrawPropColumns = { null, "equipHp", "equipAtk", "equipDef", null, null, "equipBreakDef", "equipDecrit", "equipCrit" };

        private static int DrawConfig(string name)
        {
            return ClientTables.Int(ClientTables.Row("gameConfig", "gameConfigName", name), "gameConfigValue");
        }

        /// <summary>EquipExtractionInfoResponse: coins got, level range (the role's level), seconds to the free draw, price, no coin entries.</summary>
        [Request("EquipExtractionInfoRequest")]
        private void OnDrawInfo(Frame f, FieldReader r)
        {
            Reply(f, 0, new FieldWriter().Int(0).Int(Role.Level).Int(Role.Level).Int(FreeDrawIn()).Int(DrawConfig("equipExtractCost")).Byte(0));
        }

        /// <summary>
        /// EquipExtractionCoinRequest: one equip.csv row of the role's class goes to the bag; free
        /// once per gameConfig equipExtractFreeTime seconds, else for equipExtractCost diamonds.
        /// Answered with the item as GoodProp (equipment; its level and class are equip.csv's
        /// equipStrenLv and equipProf, 0 any class), the next free time, the price and no coins.
        /// </summary>
        [Request("EquipExtractionCoinRequest")]
        private void OnDraw(Frame f, FieldReader r)
        {
            List<Dictionary<string, string>> equips = ClientTables.Rows("equip").FindAll(e => ClientTables.Int(e, "equipProf") == 0 || ClientTables.Int(e, "equipProf") == Role.Prof);
            int price = DrawConfig("equipExtractCost");
            bool free = FreeDrawIn() == 0;
            if (equips.Count == 0 || (!free && Role.CountOf(GameServer.ItemDiamond) < price))
            {
                Reply(f, 1, new FieldWriter().Short(CodeNoDiamond).Byte(0));
                return;
            }
            if (free)
            {
                Role.FreeDrawAt = DateTime.UtcNow.AddSeconds(DrawConfig("equipExtractFreeTime"));
            }
            else
            {
                Role.Pay(GameServer.ItemDiamond, price);
            }
            Dictionary<string, string> equip = equips[sForgeRandom.Next(equips.Count)];
            int id = ClientTables.Int(equip, "equipId");
            Dictionary<string, string> item = ClientTables.Row("item", "itemId", id);
            Role.AddItem(id, 1);
            SendBagChanges();
            SendMoney();
            List<int> props = new List<int>();
            for (int key = 1; key < sDrawPropColumns.Length; key++)
            {
                if (sDrawPropColumns[key] != null && ClientTables.Int(equip, sDrawPropColumns[key]) != 0)
                {
                    props.Add(key);
                }
            }
            FieldWriter w = new FieldWriter().Byte(0).Int(id).String(ClientTables.Row("language", "id", item["itemName"])["Text"]).Byte(1).Byte(0).String(item["itemDesc"]).Int(ClientTables.Int(item, "itemPrice"))
                .String(item["itemIcon"]).Short(1).Byte(0).Byte((byte)ClientTables.Int(equip, "equipPlace")).Byte((byte)ClientTables.Int(item, "itemColor")).Byte((byte)props.Count);
            foreach (int key in props)
            {
                w.Byte((byte)key).Int(ClientTables.Int(equip, sDrawPropColumns[key]));
            }
            w.Int(ClientTables.Int(equip, "equipStrenLv")).Byte((byte)ClientTables.Int(equip, "equipProf")).Int(0).String(string.Empty).String(string.Empty).Byte((byte)ClientTables.Int(item, "itemBind")).Byte(1).Byte(0).Byte(0).Int(0);
            Reply(f, 0, w.Int(FreeDrawIn()).Int(price).Byte(0));
        }
    }
}

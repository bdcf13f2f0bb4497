/*
 * Holds the per-scene battle settings: the battle type, revive timings and revive costs for PVP,
 * team dungeon and wild-PVP scenes, and a GVG sync interval. Each setting is a public field with a
 * description attribute. The class can copy itself with Clone and cross a stream with
 * WriteExternal and ReadExternal. Those two methods handle the fields in one fixed order, so any
 * field that is added, removed or moved must change in both; otherwise every field after it is
 * read from the wrong bytes. OnInit does no work.
 */
using System;
using System.Collections.Generic;

using CommonLang.Property;
using CommonLang;
using CommonLang.IO;
using CommonLang.IO.Attribute;
using CommonAI.Zone;
using CommonAI.Zone.Instance;

namespace HerosCommon.Plugins
{
    [MessageTypeAttribute(655368)]
    [Desc("场景属性")]
    public class HerosSceneProperties : ISceneProperties, System.ICloneable, IExternalizable
    {
        public enum BattleType : byte
        {
            [Desc("PVE场景")]
            PVE,
            [Desc("组队副本")]
            TEAM_DUNGEON,
            [Desc("1V1, 3V3")]
            MOBA_PVP,
            [Desc("切磋")]
            SINGLE_PVP,
            [Desc("野外战场")]
            WILD_PVP,
            [Desc("公会战")]
            GVG,
        }
        /// <summary>
        /// Revive price made of a diamond amount, a gold amount and an item ID. It is the element
        /// type of the three cost lists below and crosses a stream as three 32-bit ints.
        /// </summary>
        [MessageTypeAttribute(655376)]
        public class RebirthCost : System.ICloneable, IExternalizable
        {
            [Desc("消耗钻石")]
            public int Diamond;
            [Desc("消耗金币")]
            public int Gold;
            [Desc("消耗道具")]
            public int ItemID;
            /// <summary>
            /// Copies the three ints into a fresh instance, so the clone and this object share no
            /// state.
            /// </summary>
            public object Clone()
            {
                RebirthCost p = new RebirthCost();
                p.Diamond = Diamond;
                p.Gold = Gold;
                p.ItemID = ItemID;
                return p;
            }
            /// <summary>
            /// Writes Diamond, Gold and ItemID in that order, which is the order ReadExternal reads
            /// them back.
            /// </summary>
            public void WriteExternal(IOutputStream output)
            {
                output.PutS32(Diamond);
                output.PutS32(Gold);
                output.PutS32(ItemID);
            }
            public void ReadExternal(IInputStream input)
            {
                Diamond = input.GetS32();
                Gold = input.GetS32();
                ItemID = input.GetS32();
            }
            /// <summary>
            /// True only when all three values are zero; a cost with Gold = 100 and the other two
            /// at zero is not empty.
            /// </summary>
            public bool IsEmpty { get { if (this.Diamond == 0 && this.Gold == 0 && this.ItemID == 0) return true; else return false; } }
        }


         [Desc("战斗类型", "类型")]
        public BattleType BType = BattleType.PVE;

        [Desc("PVP单位复活时间（每次需要多少秒）", "PVP")]
        public int[] PVP_PlayerRebirthTimeSEC = new int[] { 10, 15, 20, 25, 30, 35, 40, 45, 50 };

        /// <summary>
        /// 玩家选择立即复活一次的费用，不受死亡次数限制
        /// </summary>
        [Desc("单位立即复活每次费用", "PVP")]
        public List<RebirthCost> PVP_ImmediatelyRebirthCost = new List<RebirthCost>();

        /// <summary>
        /// The description gives the meanings: 0 means no limit and -1 forbids automatic revive.
        /// Clone and serialization carry the value through unchanged.
        /// </summary>
        [Desc("单位自动复活限制，0表示无限制，-1表示禁止自动复活", "组队副本")]
        public int Dungeon_RebirthCountLimit = 0;

        [Desc("单位确认复活倒计时时间（每次需要多少秒）", "组队副本")]
        public int[] Dungeon_EveryRebirthConfirmTimeSEC = new int[] { 10, 15, 20, 25, 30, 35, 40, 45, 50 };

        /// <summary>
        /// 组队副本等待过程立即复活附加费用
        /// </summary>
        [Desc("单位额外复活每次费用", "组队副本")]
        public List<RebirthCost> Dungeon_EveryRebirthCost = new List<RebirthCost>();

        [Desc("单位确认复活倒计时时间（每次需要多少秒）", "野外战场")]
        public int[] Wild_PVP_EveryRebirthConfirmTimeSEC = new int[] { 10, 15, 20, 25, 30, 35, 40, 45, 50 };

        [Desc("单位立即复活每次费用", "野外战场")]
        public List<RebirthCost> Wild_PVP_ImmediatelyRebirthCost = new List<RebirthCost>();

        [Desc("同步玩家记录时间(秒)", "GVG")]
        public int GVG_SyncStatisticsSEC = 5;
        

        public HerosSceneProperties()
        {
            
        }
        public override string ToString()
        {
            return "Heros 场景扩展属性";
        }
        #region ICloneable 成员

        /// <summary>
        /// Builds a new instance field by field. The int arrays are copied with Array.Clone, which
        /// gives a separate array of the same ints. The cost lists go through CUtils.CloneList. A
        /// null array field would throw at its Clone call.
        /// </summary>
        public object Clone()
        {
            HerosSceneProperties p = new HerosSceneProperties();
            p.BType = BType;
            p.PVP_PlayerRebirthTimeSEC = (int[])PVP_PlayerRebirthTimeSEC.Clone();
            p.PVP_ImmediatelyRebirthCost = CUtils.CloneList(PVP_ImmediatelyRebirthCost);

            p.Dungeon_RebirthCountLimit = Dungeon_RebirthCountLimit;
            p.Dungeon_EveryRebirthConfirmTimeSEC = (int[])Dungeon_EveryRebirthConfirmTimeSEC.Clone();
            p.Dungeon_EveryRebirthCost = CUtils.CloneList(Dungeon_EveryRebirthCost);

            p.Wild_PVP_EveryRebirthConfirmTimeSEC = (int[])Wild_PVP_EveryRebirthConfirmTimeSEC.Clone();
            p.Wild_PVP_ImmediatelyRebirthCost = CUtils.CloneList(Wild_PVP_ImmediatelyRebirthCost);
            p.GVG_SyncStatisticsSEC = GVG_SyncStatisticsSEC;
            return p;
        }

        #endregion

        #region IExternalizable 成员

        /// <summary>
        /// Writes in this fixed order: the battle type as one byte, then the PVP group, the dungeon
        /// group and the wild-PVP group, then the GVG interval. Each array or list goes through
        /// PutArray or PutList with a per-element writer.
        /// </summary>
        public void WriteExternal(IOutputStream output)
        {
            output.PutEnum8(this.BType);
            // PVP_PlayerRebirthTimeSEC
            output.PutArray(PVP_PlayerRebirthTimeSEC, output.PutS32);
            output.PutList(PVP_ImmediatelyRebirthCost, output.PutExt);

            output.PutS32(Dungeon_RebirthCountLimit);
            output.PutArray(Dungeon_EveryRebirthConfirmTimeSEC, output.PutS32);
            output.PutList(Dungeon_EveryRebirthCost, output.PutExt);

            output.PutArray(Wild_PVP_EveryRebirthConfirmTimeSEC, output.PutS32);
            output.PutList(Wild_PVP_ImmediatelyRebirthCost, output.PutExt);
            output.PutS32(GVG_SyncStatisticsSEC);
        }

        /// <summary>
        /// Reads in exactly the order WriteExternal wrote. It replaces each array and list with the
        /// one the stream returns rather than filling the existing instance.
        /// </summary>
        public void ReadExternal(IInputStream input)
        {
            BType = input.GetEnum8<BattleType>();
            PVP_PlayerRebirthTimeSEC = input.GetArray(input.GetS32);
            PVP_ImmediatelyRebirthCost = input.GetList(input.GetExt<RebirthCost>);

            Dungeon_RebirthCountLimit = input.GetS32();
            Dungeon_EveryRebirthConfirmTimeSEC = input.GetArray(input.GetS32);
            Dungeon_EveryRebirthCost = input.GetList(input.GetExt<RebirthCost>);

            Wild_PVP_EveryRebirthConfirmTimeSEC = input.GetArray(input.GetS32);
            Wild_PVP_ImmediatelyRebirthCost = input.GetList(input.GetExt<RebirthCost>);
            GVG_SyncStatisticsSEC = input.GetS32();
        }

        #endregion

        /// <summary>
        /// Takes the owning zone but does no work, so the properties stay as configured.
        /// </summary>
        public void OnInit(InstanceZone owner)
        {
            
        }
    }
}

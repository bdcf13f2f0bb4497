/*
 * Defines three battle messages between client and server: a death notice that offers rebirth
 * costs, a rebirth request, and a floating hit-text event. Each override serializes its base class
 * first and then its own fields in a fixed order. Each ReadExternal reads them back in that same
 * order, so a field added to one side must be added at the same position on the other.
 */
using CommonAI.Zone;
using CommonLang.IO;
using CommonLang.IO.Attribute;

namespace HerosCommon.BattleMessage
{
    /// <summary>
    /// 设备死亡事件，用于玩家选择复活方式的事件
    /// </summary>
    [MessageType(35329)]
    public class PlayerDeadEventB2C : PlayerEvent, KeyMessage
    {
        public int DeadCount;
        /// <summary>
        /// 倒计时时间
        /// </summary>
        public int ConfrimTimeSEC;
        /// <summary>
        /// 钻石复活的价格
        /// </summary>
        public int DiamondCost;
        /// <summary>
        /// 金币复活的价格
        /// </summary>
        public int GoldCost;
        public bool IsLose;

        public PlayerDeadEventB2C()
        {
        }
        /// <summary>
        /// unit_id is handed to the PlayerEvent base, and the remaining arguments fill this class's
        /// five fields one to one.
        /// </summary>
        public PlayerDeadEventB2C(int unit_id, int deadcount, int confrimTimeSec, int diamondCost, int goldCost,bool is_lose)
            : base(unit_id)
        {
            this.DeadCount = deadcount;
            this.ConfrimTimeSEC = confrimTimeSec;
            this.DiamondCost = diamondCost;
            this.GoldCost = goldCost;
            this.IsLose = is_lose;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(this.DeadCount);
            output.PutS32(this.ConfrimTimeSEC);
            output.PutS32(this.DiamondCost);
            output.PutS32(this.GoldCost);
            // IsLose is the last value and is written as a bool, so in the stream it follows the
            // four 32-bit integers after the base data.
            output.PutBool(this.IsLose);
        }

        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            this.DeadCount = input.GetS32();
            this.ConfrimTimeSEC = input.GetS32();
            this.DiamondCost = input.GetS32();
            this.GoldCost = input.GetS32();
            this.IsLose = input.GetBool();
        }
    }

    /// <summary>
    /// 设备复活选择
    ///客户端发送什么都不用发 
    ///0 默认不复活
    ///1 金币复活
    ///2 钻石复活
    /// </summary>
    [MessageType(35330)]
    public class PlayerRebirthRequestC2B : ObjectAction
    {

        /// <summary>
        /// Adds no fields of its own: both serialization overrides only call the base, so the
        /// message carries just what ObjectAction writes.
        /// </summary>
        public PlayerRebirthRequestC2B()
        {
        }
        public PlayerRebirthRequestC2B(int unit_id)
            : base(unit_id)
        {
        }

        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
        }

        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
        }
    }

    /// <summary>
    /// 战斗中，人物头上飘字的事件
    /// </summary>
    [MessageType(35331)]
    public class UnitHitTextEvent : ObjectEvent
    {
        /// <summary>
        /// Only NA has an explicit value, so the rest count up from it: BaoJi is 1, ShanBi 2,
        /// XiShou 3 and MianYi 4.
        /// </summary>
        public enum HitType
        {
            NA = 0,
            BaoJi, 
            ShanBi,
            XiShou,
            MianYi
        }
        public int SenderId;
        /// <summary>
        /// 飘的字
        /// </summary>
        public int HitText;

         public UnitHitTextEvent()
        {
        }
        public UnitHitTextEvent(int unit_id, int attacker, HitType text)
            : base(unit_id)
        {
            this.SenderId = attacker;
            // Stored as a plain int so that it serializes with PutS32; casting HitText back to
            // HitType recovers the value, for example 4 gives MianYi.
            this.HitText = (int)text;
        }
        public override void WriteExternal(IOutputStream output)
        {
            base.WriteExternal(output);
            output.PutS32(this.SenderId);
            output.PutS32(this.HitText);
        }

        public override void ReadExternal(IInputStream input)
        {
            base.ReadExternal(input);
            this.SenderId = input.GetS32();
            this.HitText = input.GetS32();
        }
    }
}

/*
 * Holds a unit's combat settings, a nested HerosUnitData and the VirtualUnit built for the unit's
 * owner. Clone and the stream methods cover the configured fields only. mVirtual exists only after
 * OnInit has run, and OnInit runs on whichever instance the owning unit uses. WriteExternal and
 * ReadExternal share one order, which differs slightly from the declaration order.
 */
using System;
using CommonLang.IO;
using CommonLang.IO.Attribute;
using CommonLang.Property;
using CommonAI.Zone;
using CommonAI.Zone.Attributes;
using CommonAI.Zone.Instance;
using CommonLang;

namespace HerosCommon.Plugins
{
    [MessageType(655361)]
    [Desc("战斗属性")]
    public class HerosUnitProperties : IUnitProperties, ICloneable, IExternalizable
    {
        /// <summary>
        /// A new instance starts with an empty HerosUnitData. Clone and ReadExternal both replace
        /// that object rather than filling it in.
        /// </summary>
        [Desc("服务器推送数据", "服务器")]
        public HerosUnitData ServerData = new HerosUnitData();

        [Desc("10%血量对应的怒气值", "怒气相关")]
        public int ManaPer10Hp;

        [Desc("死亡掉落的怒气值", "怒气相关")]
        public int ManaDeadDrop;

        [Desc("每秒回血(百分比)", "回复")]
        public float HealthRecoveryPct;

        [Desc("免疫Stun", "BOSS")]
        public bool IgnoreStun = false;

        [Desc("多血模型", "资源")]
        [ResourceID]
        public string FileName_Enough;

        [Desc("半血模型", "资源")]
        [ResourceID]
        public string FileName_Half;

        [Desc("少血模型", "资源")]
        [ResourceID]
        public string FileName_Empty;

        [Desc("护甲类型", "功防")]
        public HerosAmmorType AmmorType = HerosAmmorType.Player_Light;

        /// <summary>
        /// mVirtual is set only by OnInit and is neither cloned nor serialized. Virtual returns
        /// null on any fresh, cloned or deserialized instance until OnInit is called on it.
        /// </summary>
        private VirtualUnit mVirtual;
        public VirtualUnit Virtual
        {
            get { return mVirtual; }
        }

        public HerosUnitProperties()
        {
        }

        public void OnInit(InstanceUnit owner)
        {
            // owner must be non-null because owner.Info is read here. Passing this lets the
            // VirtualUnit see these property values, and calling OnInit again replaces the
            // previous VirtualUnit.
            mVirtual = new VirtualUnit(owner, owner.Info, this);
        }

        public override string ToString()
        {
            return "Heros 单位扩展属性";
        }

        public object Clone()
        {
            HerosUnitProperties p = new HerosUnitProperties();
            // ServerData is the only nested object and gets its own copy through CUtils.TryClone.
            // The other fields are value types or immutable strings and are copied directly.
            p.ServerData = CUtils.TryClone<HerosUnitData>(ServerData);
            p.IgnoreStun = IgnoreStun;
            p.ManaPer10Hp = ManaPer10Hp;
            p.ManaDeadDrop = ManaDeadDrop;
            p.HealthRecoveryPct = HealthRecoveryPct;
            p.AmmorType = AmmorType;
            p.FileName_Enough = FileName_Enough;
            p.FileName_Half = FileName_Half;
            p.FileName_Empty = FileName_Empty;
            return p;
        }

        public void WriteExternal(IOutputStream output)
        {
            // IgnoreStun is written before ManaPer10Hp, unlike the declaration order. ReadExternal
            // follows this write order, and the two methods must stay matched to each other rather
            // than to the field list.
            output.PutExt(ServerData);
            output.PutBool(IgnoreStun);
            output.PutS32(ManaPer10Hp);
            output.PutS32(ManaDeadDrop);
            output.PutF32(HealthRecoveryPct);
            output.PutU8((byte)AmmorType);
            output.PutUTF(FileName_Enough);
            output.PutUTF(FileName_Half);
            output.PutUTF(FileName_Empty);
        }

        public void ReadExternal(IInputStream input)
        {
            ServerData = input.GetExt<HerosUnitData>();
            IgnoreStun = input.GetBool();
            ManaPer10Hp = input.GetS32();
            ManaDeadDrop = input.GetS32();
            HealthRecoveryPct = input.GetF32();
            AmmorType = (HerosAmmorType)input.GetU8();
            FileName_Enough = input.GetUTF();
            FileName_Half = input.GetUTF();
            FileName_Empty = input.GetUTF();
        }
    }
}

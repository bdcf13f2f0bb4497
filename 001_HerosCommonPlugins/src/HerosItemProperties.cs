/*
 * Describes an item: HP and MP restore amounts, three buff template ids, server-side tag, template
 * id and money, and two pickup effects. Clone copies the fields into a new instance and gives the
 * nested LaunchEffect its own copy. WriteExternal and ReadExternal move the fields in declaration
 * order, so all three methods must change together.
 */
using System;
using CommonLang;
using CommonLang.IO;
using CommonLang.IO.Attribute;
using CommonLang.Property;
using CommonAI.Zone;
using CommonAI.Zone.Attributes;

namespace HerosCommon.Plugins
{
    [MessageType(655364)]
    [Desc("道具属性")]
    public class HerosItemProperties : IItemProperties, ICloneable, IExternalizable
    {
        [Desc("瞬间恢复HP绝对值", "恢复")]
        public int AddHP;

        [Desc("瞬间恢复MP绝对值", "恢复")]
        public int AddMP;

        /// <summary>
        /// AddHP and AddMP are ints, while their _Pct counterparts are floats. The stream methods
        /// switch between PutS32/GetS32 and PutF32/GetF32 at exactly these positions.
        /// </summary>
        [Desc("瞬间恢复HP百分比", "恢复")]
        public float AddHP_Pct;

        [Desc("瞬间恢复MP百分比", "恢复")]
        public float AddMP_Pct;

        /// <summary>
        /// The three AddBuffID fields are tagged with TemplateID(typeof(BuffTemplate)), which links
        /// each value to a BuffTemplate id. Each one defaults to zero.
        /// </summary>
        [TemplateID(typeof(BuffTemplate))]
        [Desc("增加一个BUFF", "BUFF")]
        public int AddBuffID_0;

        [TemplateID(typeof(BuffTemplate))]
        [Desc("增加一个BUFF", "BUFF")]
        public int AddBuffID_1;

        [TemplateID(typeof(BuffTemplate))]
        [Desc("增加一个BUFF", "BUFF")]
        public int AddBuffID_2;

        [Desc("任务标志", "服务器")]
        public string QuestItemTag;

        [Desc("服务端道具模板ID", "服务器")]
        public int ServerTemplateID;

        [Desc("服务端金币", "服务器")]
        public int ServerMoney;

        [Desc("捡取特效", "资源")]
        [ResourceID]
        public string PickEffect;

        [Desc("捡到特效", "资源")]
        public LaunchEffect PickUpEffect;

        public HerosItemProperties()
        {
        }

        public override string ToString()
        {
            return "Heros 道具扩展属性";
        }

        /// <summary>
        /// Ints, floats and strings are copied directly. Sharing a string is harmless because
        /// strings are immutable. PickUpEffect is the only mutable reference, so it goes through
        /// CUtils.TryClone to keep the clone separate from the original.
        /// </summary>
        public object Clone()
        {
            HerosItemProperties p = new HerosItemProperties();
            p.AddHP = AddHP;
            p.AddMP = AddMP;
            p.AddHP_Pct = AddHP_Pct;
            p.AddMP_Pct = AddMP_Pct;
            p.AddBuffID_0 = AddBuffID_0;
            p.AddBuffID_1 = AddBuffID_1;
            p.AddBuffID_2 = AddBuffID_2;
            p.QuestItemTag = QuestItemTag;
            p.ServerTemplateID = ServerTemplateID;
            p.ServerMoney = ServerMoney;
            p.PickEffect = PickEffect;
            p.PickUpEffect = CUtils.TryClone<LaunchEffect>(PickUpEffect);
            return p;
        }

        public void WriteExternal(IOutputStream output)
        {
            output.PutS32(AddHP);
            output.PutS32(AddMP);
            output.PutF32(AddHP_Pct);
            output.PutF32(AddMP_Pct);
            output.PutS32(AddBuffID_0);
            output.PutS32(AddBuffID_1);
            output.PutS32(AddBuffID_2);
            // The strings go through PutUTF in their declaration slots. PickUpEffect is written
            // last with PutExt and read back last with GetExt<LaunchEffect>.
            output.PutUTF(QuestItemTag);
            output.PutS32(ServerTemplateID);
            output.PutS32(ServerMoney);
            output.PutUTF(PickEffect);
            output.PutExt(PickUpEffect);
        }

        public void ReadExternal(IInputStream input)
        {
            AddHP = input.GetS32();
            AddMP = input.GetS32();
            AddHP_Pct = input.GetF32();
            AddMP_Pct = input.GetF32();
            AddBuffID_0 = input.GetS32();
            AddBuffID_1 = input.GetS32();
            AddBuffID_2 = input.GetS32();
            QuestItemTag = input.GetUTF();
            ServerTemplateID = input.GetS32();
            ServerMoney = input.GetS32();
            PickEffect = input.GetUTF();
            PickUpEffect = input.GetExt<LaunchEffect>();
        }
    }
}

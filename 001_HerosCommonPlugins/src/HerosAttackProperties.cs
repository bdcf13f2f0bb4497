/*
 * Carries three per-attack values: two float percentages, defaulting to 100 and 0, and a flag
 * defaulting to false. Clone copies each field into a new instance. WriteExternal and ReadExternal
 * handle the same fields in the same order.
 */
using System;
using CommonLang.IO;
using CommonLang.IO.Attribute;
using CommonLang.Property;
using CommonAI.Zone;
using CommonAI.Zone.Attributes;

namespace HerosCommon.Plugins
{
    /// <summary>
    /// Each property class in this plugin has its own message type number, from 655361 to 655367,
    /// and this one takes 655362.
    /// </summary>
    [MessageType(655362)]
    [Desc("攻击属性")]
    public class HerosAttackProperties : IAttackProperties, ICloneable, IExternalizable
    {       
        [Desc("技能系数(百分数)")]
        public float AttackRatioPrecent = 100;

        [Desc("直接掉血(百分数)，假如此值不为0，则百分比掉血，忽略战斗公式")]
        public float AttackBloodPrecent = 0;

        [Desc("是否不触发被动技能")]
        public bool IsDontDoSkill = false;

        public HerosAttackProperties()
        {
        }

        public override string ToString()
        {
            return "Heros 攻击扩展属性";
        }

        public object Clone()
        {
            HerosAttackProperties p = new HerosAttackProperties();
            p.AttackRatioPrecent = AttackRatioPrecent;
            p.AttackBloodPrecent = AttackBloodPrecent;
            p.IsDontDoSkill = IsDontDoSkill;
            return p;
        }

        public void WriteExternal(IOutputStream output)
        {
            // The stream order is float, float, bool. ReadExternal must read the values back in
            // exactly this order, or each later value comes from the wrong position.
            output.PutF32(AttackRatioPrecent);
            output.PutF32(AttackBloodPrecent);
            output.PutBool(IsDontDoSkill);
        }

        public void ReadExternal(IInputStream input)
        {
            AttackRatioPrecent = input.GetF32();
            AttackBloodPrecent = input.GetF32();
            IsDontDoSkill = input.GetBool();
        }
    }
}

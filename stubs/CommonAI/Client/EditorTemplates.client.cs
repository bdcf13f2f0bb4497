// Stand-in for the battle engine's template set (CommonAI.Zone.ZoneEditor): what the client preloads; not the engine.
using System.Collections.Generic;

namespace CommonAI.Zone.ZoneEditor
{
    public partial class EditorTemplates
    {
        /// <summary>The resource files a skill needs: the models of the buffs its hits put on.</summary>
        public ICollection<string> SelectTemplates(SkillTemplate skill)
        {
            HashSet<string> ret = new HashSet<string>();
            foreach (UnitActionData action in skill.ActionQueue)
            {
                foreach (UnitActionData.KeyFrame kf in action.KeyFrames)
                {
                    if (kf.Attack == null || kf.Attack.Buff == null)
                    {
                        continue;
                    }
                    BuffTemplate buff = Templates.getBuff(kf.Attack.Buff.BuffID);
                    if (buff != null && !string.IsNullOrEmpty(buff.UnitFileName))
                    {
                        ret.Add(buff.UnitFileName);
                    }
                }
            }
            return ret;
        }

        /// <summary>The file of an effect, or null.</summary>
        private static string EffectName(LaunchEffect effect)
        {
            return effect == null ? null : effect.Name;
        }
    }
}

using System;
using System.Collections.Generic;
using CommonAI.Zone;
using CommonAI.Zone.Instance;
using CommonAI.Zone.ZoneEditor;
using HerosCommon.Plugins;
using Xunit;

namespace Talnenia.Tests.Heros
{
    /// <summary>
    /// The battle as the client starts it, once per process (the plug-in keeps its tables in
    /// static fields): BattleTemplate.LoadTemplates sets the factory, registers the message types
    /// and loads the templates of the data folder, which hands the folder to the plug-in.
    /// </summary>
    public static class HerosBattle
    {
        /// <summary>
        /// The data root the client passes (BundlePath.PathXML); Resource finds it under
        /// 002_Talnenia/Assets/StreamingAssets.
        /// </summary>
        public static string DataRoot
        {
            get { return BundlePath.PathXML; }
        }

        public static EditorTemplates Templates
        {
            get
            {
                if (BattleTemplate.Templates == null)
                {
                    BattleTemplate.LoadTemplates(BundlePath.PathXML);
                }
                return BattleTemplate.Templates;
            }
        }

        /// <summary>A zone of the scene, made by the plug-in's factory.</summary>
        public static EditorScene NewScene(int sceneID)
        {
            EditorTemplates t = Templates;
            return TemplateManager.Factory.CreateEditorScene(t.Templates, null, t.LoadScene(sceneID), null, 0);
        }

        /// <summary>A copy of the unit template with its server data changed by edit.</summary>
        public static UnitInfo Unit(int templateID, Action<HerosUnitData> edit)
        {
            UnitInfo info = (UnitInfo)Templates.Templates.getUnit(templateID).Clone();
            if (edit != null)
            {
                edit((info.Properties as HerosUnitProperties).ServerData);
            }
            return info;
        }

        /// <summary>Adds the unit and lets the zone run one tick so that it goes live.</summary>
        public static InstanceUnit Add(EditorScene zone, UnitInfo info, byte force)
        {
            InstanceUnit u = zone.AddUnit(info, info.Name, force, 1, 10, 10, 0, null);
            zone.Update(0);
            return u;
        }

        public static VirtualUnit Virtual(InstanceUnit u)
        {
            return (u.Info.Properties as HerosUnitProperties).Virtual;
        }

        /// <summary>The events of one kind the zone queued.</summary>
        public static List<T> Events<T>(InstanceZone zone) where T : Event
        {
            List<T> ret = new List<T>();
            foreach (Event e in zone.PendingEvents)
            {
                if (e is T)
                {
                    ret.Add((T)e);
                }
            }
            return ret;
        }
    }

    [CollectionDefinition("Heros", DisableParallelization = true)]
    public class HerosCollection
    {
    }
}

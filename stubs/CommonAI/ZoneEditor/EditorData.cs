// Stand-in for the battle engine's editor data: scenes and scene parts (CommonAI.Zone.ZoneEditor); not the engine.
using System;
using System.Collections.Generic;
using CommonLang;
using CommonAI.Zone.Attributes;
using CommonAI.Zone.Instance;
using CommonAI.Zone.Instance.Script;

namespace CommonAI.Zone.ZoneEditor
{
    /// <summary>An editor scene: the zone data, its regions, its events.</summary>
    public partial class SceneData
    {
        public int ID;
        public string Name;
        public string FileName;
        public string BGM;
        public int DefaultUnitLevel;
        public float ClientSyncRange = 20;
        public ISceneProperties Properties;
        /// <summary>Game attributes as "key=value" entries.</summary>
        public string[] Attributes = new string[0];
        public List<RegionData> Regions = new List<RegionData>();
        public List<UnitData> Units = new List<UnitData>();
        public List<EventTrigger> Events = new List<EventTrigger>();
        /// <summary>
        /// Stands in for the scene's end event: true, the zone ends when the other forces' units are
        /// all dead; false, something else ends it (the endless defence's waves end when the game
        /// server says so).
        /// </summary>
        public bool EndsWhenCleared = true;
        public override string ToString()
        {
            return Name + "(" + ID + ")";
        }
    }

    /// <summary>A named spot of a scene (start points, spawn areas).</summary>
    public partial class RegionData
    {
        public string Name;
        public float X;
        public float Y;
        public float Radius = 1;
        public int StartForce = -1;
        public HashMap<string, string> Attributes = new HashMap<string, string>();
    }

    /// <summary>A unit placed in a scene.</summary>
    public partial class UnitData
    {
        public string Name;
        [TemplateID(typeof(UnitInfo))]
        public int UnitTemplateID;
        [TemplateLevel]
        public int UnitLevel;
        public byte Force;
        public float X;
        public float Y;
        public float Direction;
    }

    /// <summary>The test actor a scene starts with in the editor.</summary>
    public partial class PlayerStartAbilityData
    {
        [TemplateID(typeof(UnitInfo))]
        public int TestActorTemplateID;
        [TemplateLevel]
        public int TestActorLevel;
    }

    /// <summary>A region ability spawning units.</summary>
    public partial class SpawnUnitAbilityData
    {
        public List<int> UnitTemplatesID = new List<int>();
        [TemplateLevel]
        public int UnitLevel;
        public List<SpawnUnit> Units = new List<SpawnUnit>();

        public partial class SpawnUnit
        {
            [TemplateID(typeof(UnitInfo))]
            public int UnitTemplateID;
            [TemplateLevel]
            public int UnitLevel;
        }
    }

    /// <summary>A scene event: conditions and actions.</summary>
    public partial class EventTrigger
    {
        public string Name;

        public partial class AddUnitAction
        {
            [TemplateID(typeof(UnitInfo))]
            public int UnitTemplateID;
            [TemplateLevel]
            public int UnitLevel;
        }
    }

    /// <summary>
    /// A zone made from an editor scene: its regions are the edit flags, its placed units are
    /// added when it starts.
    /// </summary>
    public partial class EditorScene : InstanceZone
    {
        private readonly SceneData mData;
        private readonly ISceneScriptFactory mScript;
        private readonly int mSpaceDiv;

        public EditorScene(TemplateManager templates, InstanceZoneListener listener, SceneData data, ISceneScriptFactory script, int spaceDiv, int randomSeed)
            : base(templates, listener, randomSeed)
        {
            mData = data;
            mScript = script;
            mSpaceDiv = spaceDiv;
            if (data.Properties != null)
            {
                data.Properties.OnInit(this);
            }
        }

        public SceneData Data { get { return mData; } }

        protected override bool EndsWhenCleared { get { return mData.EndsWhenCleared; } }

        /// <summary>Adds the units placed in the scene.</summary>
        public void Start()
        {
            foreach (UnitData u in mData.Units)
            {
                UnitInfo info = Templates.getUnit(u.UnitTemplateID);
                if (info != null)
                {
                    AddUnit(info, u.Name, u.Force, u.UnitLevel, u.X, u.Y, u.Direction, null);
                }
            }
        }

        /// <summary>The region of that name, or null.</summary>
        public ZoneRegion GetEditFlag(string name)
        {
            foreach (RegionData r in mData.Regions)
            {
                if (r.Name == name)
                {
                    return new ZoneRegion(r);
                }
            }
            return null;
        }

        /// <summary>The start region of a force, or null.</summary>
        public ZoneRegion GetEditStartRegion(int force)
        {
            foreach (RegionData r in mData.Regions)
            {
                if (r.StartForce == force)
                {
                    return new ZoneRegion(r);
                }
            }
            return null;
        }
    }
}

namespace CommonAI.Zone.Instance
{
    /// <summary>A region of a running zone.</summary>
    public partial class ZoneRegion
    {
        private readonly CommonAI.Zone.ZoneEditor.RegionData mData;
        public ZoneRegion(CommonAI.Zone.ZoneEditor.RegionData data)
        {
            mData = data;
        }
        public string Name { get { return mData.Name; } }
        public float X { get { return mData.X; } }
        public float Y { get { return mData.Y; } }
        public float Radius { get { return mData.Radius; } }
        public string GetAttribute(string key)
        {
            return mData.Attributes.Get(key);
        }
    }
}

// Stand-in for the battle engine's scene data (CommonAI.Zone.ZoneEditor): what the client reads of a scene; not the engine.
using System.Collections.Generic;

namespace CommonAI.Zone.ZoneEditor
{
    public partial class SceneData
    {
        /// <summary>The scene's ground: its size in zone units.</summary>
        public SceneTerrain Terrain = new SceneTerrain();
        /// <summary>Doors, walls and other switchable scenery.</summary>
        public List<DecorationData> Decorations = new List<DecorationData>();

        /// <summary>Size of the zone (same as Terrain.ZoneData).</summary>
        public ZoneInfo ZoneData
        {
            get { return Terrain.ZoneData; }
        }
    }

    public partial class SceneTerrain
    {
        public ZoneInfo ZoneData = new ZoneInfo();
    }

    /// <summary>Size of a zone, in zone units.</summary>
    public partial class ZoneInfo
    {
        public int TotalWidth = 100;
        public int TotalHeight = 100;
    }

    /// <summary>A piece of scenery placed in the scene.</summary>
    public partial class DecorationData
    {
        public string Name;
        public float X;
        public float Y;
        public float W;
        public float H;
        public float Height;
        /// <summary>Facing, in radians.</summary>
        public float Direction;
        public float Scale = 1;
        public int GridSizeW;
        public int GridSizeH;
        /// <summary>Model shown always, and the ones shown while enabled / disabled.</summary>
        public string ResourceID;
        public string ResourceID_Enabled;
        public string ResourceID_Disabled;
    }

    /// <summary>An event of the scene editor: what happens when it fires (Actions).</summary>
    public abstract partial class ZoneEvent
    {
        public EventActions Actions = new EventActions();
    }

    /// <summary>The actions of a scene event, in order.</summary>
    public partial class EventActions
    {
        public List<EventTrigger.AbstractAction> Datas = new List<EventTrigger.AbstractAction>();
    }

    public partial class EventTrigger : ZoneEvent
    {
        /// <summary>One action of a scene event.</summary>
        public abstract partial class AbstractAction
        {
        }

        /// <summary>Runs a client script file (the client loads these with the scene).</summary>
        public partial class RunClientScriptFileAction : AbstractAction
        {
            public string Script;
        }
    }
}

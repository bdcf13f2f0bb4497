// Stand-in for the battle engine's templates and events (CommonAI.Zone): members only the client reads; not the engine.
namespace CommonAI.Zone
{
    public partial class ItemTemplate
    {
        /// <summary>Cool-down after the item is used, in milliseconds.</summary>
        public int UseCoolDownTimeMS;
    }

    public partial class SkillTemplate
    {
        /// <summary>Icon of the skill button.</summary>
        public string IconName;
    }

    public partial class UnitInfo
    {
        /// <summary>Time before a dead unit comes back, in milliseconds.</summary>
        public int RebirthTimeMS = 5000;
    }

    public partial class UnitActionData
    {
        public partial class KeyFrame
        {
            /// <summary>Effect played at this frame of the action.</summary>
            public LaunchEffect Effect;
            /// <summary>Spell launched at this frame of the action.</summary>
            public LaunchSpell Spell;
        }
    }

    public partial class AddUnitEvent
    {
        /// <summary>The unit's full state when the zone runs in-process; not sent.</summary>
        public CommonAI.ZoneClient.SyncUnitInfo SyncInfo;
    }
}

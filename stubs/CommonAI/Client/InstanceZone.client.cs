// Stand-in for the battle engine's zone (CommonAI.Zone.Instance): what the client's battles call; not the engine.
using System.Collections.Generic;
using CommonAI.Zone.ZoneEditor;

namespace CommonAI.Zone.Instance
{
    public delegate void ZoneTask(InstanceZone zone);

    public partial class InstanceZone
    {
        private readonly List<ZoneTask> mTasks = new List<ZoneTask>();

        /// <summary>Names of the zone's variables, for a layer that shows this zone.</summary>
        public string[] ListEnvironmentVars()
        {
            return new List<string>(mEnvironment.Keys).ToArray();
        }

        /// <summary>The first unit of that name, or null.</summary>
        public InstanceUnit getUnitByName(string name)
        {
            foreach (InstanceUnit u in mUnits)
            {
                if (u.Name == name)
                {
                    return u;
                }
            }
            return null;
        }

        /// <summary>Runs the task on the zone at the start of its next frame (RunQueuedTasks).</summary>
        public void queueTask(ZoneTask task)
        {
            lock (mTasks)
            {
                mTasks.Add(task);
            }
        }

        /// <summary>Runs the tasks queued so far.</summary>
        public void RunQueuedTasks()
        {
            List<ZoneTask> tasks;
            lock (mTasks)
            {
                tasks = new List<ZoneTask>(mTasks);
                mTasks.Clear();
            }
            foreach (ZoneTask t in tasks)
            {
                t(this);
            }
        }

        /// <summary>
        /// Adds a unit made beforehand (its template is its own): the same steps as adding one
        /// from a template (properties bound, AddUnitEvent, OnActivated).
        /// </summary>
        public InstanceUnit AddUnit(InstanceUnit unit, float x, float y, float direction)
        {
            unit.X = x;
            unit.Y = y;
            unit.Direction = direction;
            if (unit.Info.Properties != null)
            {
                unit.Info.Properties.OnInit(unit);
            }
            mUnits.Add(unit);
            queueEvent(new AddUnitEvent(unit.ID, unit.Info.ID, unit.Name, unit.Force, x, y));
            if (OnUnitAdded != null)
            {
                OnUnitAdded(this, unit);
            }
            unit.Activate();
            return unit;
        }
    }

    public partial class InstanceUnit
    {
        /// <summary>Fills what a client needs to show the unit.</summary>
        partial void OnGenSyncInfo(CommonAI.ZoneClient.SyncUnitInfo info)
        {
            info.ObjectID = ID;
            info.TemplateID = Info.ID;
            info.Name = Name;
            info.Force = Force;
            info.Level = Level;
            info.X = X;
            info.Y = Y;
            info.Direction = Direction;
            info.CurrentHP = CurrentHP;
            info.MaxHP = MaxHP;
            info.CurrentMP = CurrentMP;
            info.MaxMP = MaxMP;
            info.IsDead = IsDead;
            info.BaseSkillID = BaseSkill == null ? 0 : BaseSkill.ID;
            List<int> skills = new List<int>();
            foreach (SkillState s in SkillStatus)
            {
                skills.Add(s.ID);
            }
            info.SkillIDs = skills.ToArray();
            info.PlayerInfo = GameServerPlayerInfo;
        }
    }

    public partial class ZoneRegion
    {
        private static readonly Dictionary<RegionData, InstanceZone> s_Zones = new Dictionary<RegionData, InstanceZone>();

        /// <summary>The region's centre.</summary>
        public CommonAI.RTS.Vector2 Pos
        {
            get { return new CommonAI.RTS.Vector2(mData.X, mData.Y); }
        }

        /// <summary>Tells the regions of a scene which zone runs it (a local battle does).</summary>
        public static void BindZone(EditorScene zone)
        {
            lock (s_Zones)
            {
                foreach (RegionData r in zone.Data.Regions)
                {
                    s_Zones[r] = zone;
                }
            }
        }

        public static void UnbindZone(EditorScene zone)
        {
            lock (s_Zones)
            {
                foreach (RegionData r in zone.Data.Regions)
                {
                    InstanceZone z;
                    if (s_Zones.TryGetValue(r, out z) && z == zone)
                    {
                        s_Zones.Remove(r);
                    }
                }
            }
        }

        /// <summary>The spawn points of the region (one, that adds units at its centre).</summary>
        public System.Collections.IEnumerable GetSpawnTriggers()
        {
            InstanceZone zone;
            lock (s_Zones)
            {
                s_Zones.TryGetValue(mData, out zone);
            }
            List<SpawnUnitTrigger> ret = new List<SpawnUnitTrigger>();
            if (zone != null)
            {
                ret.Add(new SpawnUnitTrigger(zone, this));
            }
            return ret;
        }
    }

    /// <summary>
    /// Adds units of given templates to a zone at a region. reset() spawns, within the limits set,
    /// as many units as the spawn count asks for, picking templates by their percent.
    /// </summary>
    public partial class SpawnUnitTrigger
    {
        private partial class Entry
        {
            public UnitInfo Info;
            public int Level;
            public int Percent;
        }

        private readonly InstanceZone mZone;
        private readonly ZoneRegion mRegion;
        private readonly List<Entry> mUnits = new List<Entry>();
        private byte mForce;
        private int mSpawnCount = 1;
        private int mLimitedSpawnCount = int.MaxValue;
        private int mLimitedAliveCount = int.MaxValue;
        private int mSpawned;
        private readonly List<InstanceUnit> mAlive = new List<InstanceUnit>();

        public SpawnUnitTrigger(InstanceZone zone, ZoneRegion region)
        {
            mZone = zone;
            mRegion = region;
        }

        public void clearUnits()
        {
            mUnits.Clear();
        }

        public void addUnitInfo(UnitInfo info, int level, int percent)
        {
            Entry e = new Entry();
            e.Info = info;
            e.Level = level;
            e.Percent = percent;
            mUnits.Add(e);
        }

        public void setUnitForce(byte force)
        {
            mForce = force;
        }

        public void setSpawnCount(int count)
        {
            mSpawnCount = count;
        }

        public void setLimitedSpawnCount(int count)
        {
            mLimitedSpawnCount = count;
        }

        public void setLimitedAliveCount(int count)
        {
            mLimitedAliveCount = count;
        }

        /// <summary>Starts over and spawns the first wave.</summary>
        public void reset()
        {
            mSpawned = 0;
            mAlive.Clear();
            Spawn();
        }

        /// <summary>Spawns until the limits are reached: the spawn count at a time, each entry once.</summary>
        public void Spawn()
        {
            mAlive.RemoveAll(u => u.IsDead);
            int index = 0;
            while (mSpawned < mLimitedSpawnCount && mAlive.Count < mLimitedAliveCount && index < mUnits.Count)
            {
                for (int n = 0; n < mSpawnCount && index < mUnits.Count; n++, index++)
                {
                    Entry e = mUnits[index];
                    if (e.Percent < 100 && mZone.RandomN.Next(100) >= e.Percent)
                    {
                        continue;
                    }
                    InstanceUnit u = mZone.AddUnit(e.Info, e.Info.Name, mForce, e.Level, mRegion.X, mRegion.Y, 0, null);
                    mAlive.Add(u);
                    mSpawned++;
                }
            }
        }
    }
}

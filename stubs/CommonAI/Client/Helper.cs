// Stand-in for the battle engine's client helpers (CommonAI.Zone.Helper); not the engine.
using System;
using System.Collections.Generic;

namespace CommonAI.Zone.Helper
{
    /// <summary>What a unit is doing, as the client shows it.</summary>
    public enum UnitActionStatus : byte
    {
        Unknown = 0,
        US_Idle,
        IsIdle,
        Moving,
        MOVEMENT,
        STATIC,
        CORPSE,
    }

    /// <summary>
    /// A running countdown that carries what it counts for (a cool-down of an item, a pick-up).
    /// </summary>
    public partial class TimeExpire<T>
    {
        private readonly T mTag;
        private readonly int mTotalTimeMS;
        private int mPassTimeMS;

        public TimeExpire(T tag, int totalTimeMS)
        {
            mTag = tag;
            mTotalTimeMS = totalTimeMS;
        }
        public int TotalTimeMS { get { return mTotalTimeMS; } }

        /// <summary>Part of the time that has passed, from 0 to 1.</summary>
        public float Percent
        {
            get
            {
                if (mTotalTimeMS <= 0)
                {
                    return 1f;
                }
                return Math.Min(1f, (float)mPassTimeMS / mTotalTimeMS);
            }
        }

        public bool IsEnd { get { return mPassTimeMS >= mTotalTimeMS; } }

        /// <summary>Advances the countdown; true once it has run out.</summary>
        public bool Update(int intervalMS)
        {
            mPassTimeMS += intervalMS;
            return IsEnd;
        }
    }

    /// <summary>The player's profession, as the game server numbers it.</summary>
    public enum Profession
    {
        Profession_Warrior = 1,
        Profession_RangeAttack = 2,
        Profession_Magic = 3,
    }

    /// <summary>Where a piece of clothing sits on the avatar (the dressPlace column of the item data).</summary>
    public enum DressPlaceDefine
    {
        Weapon = 1,
        Head = 2,
        Body = 3,
        Back = 4,
    }

    /// <summary>
    /// Equipment places as the game server numbers them (1 is the hand-held piece that decides the
    /// avatar's weapon model, 2 body, 3 glove, 4 shoe, 5 neck, 6 ring).
    /// </summary>
    public enum EquipPlaceTypeDefine
    {
        Suit = 1,
    }
}

namespace CommonFramework
{
    /// <summary>
    /// Shared definitions of the game's level kinds.
    /// </summary>
    public static class Definition
    {
        /// <summary>
        /// Level types as the numbers of BattleEnum.BattleType.
        /// </summary>
        public enum LevelType
        {
            /// <summary>The team replica.</summary>
            Replica = (int)BattleEnum.BattleType.ZuDui,
        }
    }
}

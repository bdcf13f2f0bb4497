namespace Assets.Scripts.Game.Story.Base
{
    /// <summary>
    /// Panels driven by story actions.
    /// </summary>
    public enum UIModule : uint
    {
        /// <summary>MFUIStoryBlackScreenAnimPanel (FUN layer).</summary>
        StoryBlackScreenAnim = 570556415u,
        BattleNotice = MFUIConstant.UI_ID_BattleNoticePanel,
        Loading = UIConstant.UIID_LOADING_GAMELOAD,
    }
}

/*
 * Holds the story mode and event-name constants, plus a registry of IAction objects keyed by
 * string. push adds or replaces the action for a key, and getAction returns null for an unknown
 * key. The player name, image and gender strings come from the current character info held by
 * RoleDataManager. Dispose clears the registry and disposes the shared StoryPlayer before the base
 * system disposes itself.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Game.Story.Base;

public class StorySystem : GameSystemBase
{
    public const uint Story_TitleMode = 0;
    public const uint Story_TalkMode = 1;
    public const uint Story_TipsMode = 2;
    /// <summary>
    /// 黑屏对话
    /// </summary>
    public const string BlackScreenTalk = "BlackScreenTalk";
    /// <summary>
    /// 黑屏动画
    /// </summary>
    public const string BlackScreenAnim = "BlackScreenAnim";
    /// <summary>
    /// 对话标题显示
    /// </summary>
    public const string TalkTitleShow = "TalkTitleShow";
    /// <summary>
    /// 对话标题关闭
    /// </summary> 
    public const string TalkTitleHide = "TalkTitleHide";
    /// <summary>
    /// 单人对话
    /// </summary> 
    public const string StoryTalkSingle = "StoryTalkSingle";
    /// <summary>
    /// 引导对话
    /// </summary>
    public const string StoryNavigateTalk = "StoryNavigateTalk";
    /// <summary>
    /// 提示炫框
    /// </summary>
    public const string StoryTipsShow = "StoryTipsShow";
    /// <summary>
    /// 战斗提示板
    /// </summary>
    public const string StoryBattleNoticeShow = "StoryBattleNoticeShow";
    /// <summary>
    /// 战斗提示板数据
    /// </summary>
    public const string StoryBattleNoticeData = "StoryBattleNoticeData";
    private Dictionary<string, IAction> storyActionList = new Dictionary<string, IAction>();
    public void push(string key, IAction action)
    {
        // An existing key is overwritten, so the last push for a key wins.
        if (storyActionList.ContainsKey(key))
        {
            storyActionList[key] = action;
        }
        else
        {
            storyActionList.Add(key, action);
        }
    }

    public IAction getAction(string key)
    {
        if (storyActionList.ContainsKey(key))
        {
            return storyActionList[key];
        }
        return null;
    }

    /// <summary>
    /// 剧情模式
    /// </summary>
    private uint m_talkMode;
    public uint TalkMode
    {
        get { return m_talkMode; }
        set { m_talkMode = value; }
    }
   
    /// <summary>
    /// 得到玩家名字
    /// </summary>
    /// <returns></returns>
    public string getPlayerName()
    {
        // A null or empty character name falls back to a fixed default name.
        if (string.IsNullOrEmpty(RoleDataManager.getInstance().characterInfo.name))
        {
            return "克里斯";
        }
        return RoleDataManager.getInstance().characterInfo.name;
    }

	public string GetPlayerImg()
	{
        // Profession 3 has its own image key; profession 1 and every other value share the same
        // one.
        switch(RoleDataManager.getInstance().characterInfo.prof)
        {
            case 1:
                return "npc_zhongjianshi_001";
            case 3:
                return "npc_mosheshou_001";
            default:
                return "npc_zhongjianshi_001";        
        }
	}

    public string GetPlayerGender()
    {
        // Same split as GetPlayerImg: profession 3 gets one value, and every other profession gets
        // the other.
        switch (RoleDataManager.getInstance().characterInfo.prof)
        {
            case 1:
                return "nan";
            case 3:
                return "nv";
            default:
                return "nan";
        }
    }

    protected override void Dispose()
    {
        if (storyActionList != null)
        {
            storyActionList.Clear();
            // push and getAction must not be called after Dispose, since the dictionary is then
            // null.
            storyActionList = null;
        }
		
		// Stops the shared StoryPlayer without its manager's ExitStory; getInstance must return a
		// player here or this line throws.
		StoryPlayer.getInstance().Dispose();
		
        base.Dispose();
    }
}

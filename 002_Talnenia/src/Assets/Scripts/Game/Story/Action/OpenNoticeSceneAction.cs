/*
 * Story actions for the battle notice panel and the loading panel. The open action registers
 * itself with the story system under "StoryBattleNoticeShow" and opens the panel. The data action
 * hands its flash points to the open panel. The close action and the scene action each close one
 * panel. Every one completes inside onStart, so the story moves on at once.
 */
using Assets.Scripts.Game.BattleGuide;
using UnityEngine;
using Assets.Scripts.Game.Story.Base;
using CommonUI.Gemo;

namespace Assets.Scripts.Game.Story.Action
{
    public class OpenBattleNoticeAction : StoryAction, IAction
    {
        public string background;
        public OpenBattleNoticeAction()
        {}
        public override void onStart(StoryPlayer sp)
        {
            GameSystem.GetInstance().GetStorySystem().push("StoryBattleNoticeShow", this);

            MFUIMgr.OpenUIPanel((uint)UIModule.BattleNotice);

            setComplete();
        }
    }

    public class CloseBattleNoticeAction : StoryAction
    {
        public CloseBattleNoticeAction()
        { }
        public override void onStart(StoryPlayer sp)
        {
            MFUIMgr.CloseUIPanel((uint)UIModule.BattleNotice);
            setComplete();
        }
    }

    public class BattleNoticeDataAction : StoryAction, IAction
    {
        public Point2D[] flashPoint;
        public BattleNoticeDataAction()
        { }
        public override void onStart(StoryPlayer sp)
        {
            MFUIBattleNoticePanel panel = MFUIMgr.GetMFUI((uint)UIModule.BattleNotice) as MFUIBattleNoticePanel;

            // If the panel is not open or no points were set, nothing is shown, but the action
            // still completes.
            if (panel != null && flashPoint != null)
            {
                panel.ShowNoticeData(flashPoint);
            }

            setComplete();
        }
    }
     
    public class EnterBattleSceneAction : StoryAction
    {
        public string scene;
        public EnterBattleSceneAction()
        { }
        public override void onStart(StoryPlayer sp)
        {
            MFUIMgr.CloseUIPanel((uint)UIModule.Loading);
            setComplete();
        }
    }
}

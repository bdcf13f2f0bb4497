/*
 * Story actions that open and close UI panels through MFUIMgr. Opening actions finish only in
 * onUpdate, once MFUIMgr.GetMFUI returns a panel for the id, so the story waits frame by frame
 * until that panel exists. Closing actions finish inside onStart. BeginGuideAction closes the
 * story panel before it opens the battle guide panel, and EndGuideAction closes the battle guide
 * panel.
 */
using System;
using UnityEngine;
using Assets.Scripts.Game.BattleGuide;
namespace Assets.Scripts.Game.BattleGuide.Action
{
    public class BeginGuideAction : StoryAction
    {
        public BeginGuideAction()
        {
        }

        public override void onStart(StoryPlayer sp)
        {
            MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_StoryPanel);
            MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_BattleGuidePanel);
        }

        public override void onUpdate(StoryPlayer sp)
        {
            // This is polled on each update; if the panel never appears, the action never
            // completes.
            if (MFUIMgr.GetMFUI(MFUIConstant.UI_ID_BattleGuidePanel) != null)
                setComplete();
        }
    }

    public class OpenUIAction : StoryAction
    {
        public uint uiid;

        public OpenUIAction()
        {
        }

        public override void onStart(StoryPlayer sp)
        {
            MFUIMgr.OpenUIPanel(uiid);
        }

        public override void onUpdate(StoryPlayer sp)
        {
            if (MFUIMgr.GetMFUI(uiid) != null)
                setComplete();
        }
    }

    public class CloseUIAction : StoryAction
    {
        public uint uiid;

        public CloseUIAction()
        {
        }

        public override void onStart(StoryPlayer sp)
        {
            MFUIMgr.CloseUIPanel(uiid);
            setComplete();
        }
    }

    public class EndGuideAction : StoryAction
    {
        public EndGuideAction()
        {
        }

        public override void onStart(StoryPlayer sp)
        {
            MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_BattleGuidePanel);
            setComplete();
        }
    }
}

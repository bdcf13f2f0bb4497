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
            MFUIMgr.CloseUIPanel(570490879);
            MFUIMgr.OpenUIPanel(855834623);
        }

        /// <summary>
        /// Completes only once the guide panel exists, so the story waits for it to load.
        /// </summary>
        public override void onUpdate(StoryPlayer sp)
        {
            if (MFUIMgr.GetMFUI(855834623) != null)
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
            // Waits until the opened panel can be found; if it never opens, the story does not
            // advance.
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
            MFUIMgr.CloseUIPanel(855834623);
            setComplete();
        }
    }
}

/*
 * Battle guide panel built from a layout file. It stops touches but starts with itself and its
 * children disabled. When a tutorial begins, it records its id with GuidePlayer and then starts
 * the tutorial system on itself.
 */
using UnityEngine;

using CommonUI.Editor;
using CommonUI.Editor.UI;

namespace Assets.Scripts.Game.BattleGuide
{
    public class MFUIBattleGuidePanel : MFUIFormBaseFun
    {
        private UERoot mRoot;
        
        public MFUIBattleGuidePanel()
        {
            mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhandou/guide.gui.xml");
            AddChild(mRoot);
            
            // The panel blocks touches from reaching what lies below while the guide is shown.
            TouchStopHere = true;
            Enable = false;
            EnableChildren = false;
            
            Init();
        }
        
        public override uint GetID()
        {
            return MFUIConstant.UI_ID_BattleGuidePanel;
        }
        
        public override bool IsFullScreen()
        {
            return false;
        }
        
        protected override void BeginTutoial()
        {
            // The current UI id is recorded before BeginTutoial, so the guide player knows which
            // panel the tutorial runs on.
            GuidePlayer.getInstance().mCurrentUIID = GetID();
            UETutoialSystem.GetInstance().BeginTutoial(this, GetID());
        }
        
        public override void Dispose()
        {
            mRoot = null;
			RemoveFromParent(true);
            base.Dispose();
        }
    }
}

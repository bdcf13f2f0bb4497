/*
 * Revival guide panel. It loads its layout, blocks touches, and wires the revive button to close
 * the panel. When a tutorial begins on it, it records its id with GuidePlayer before starting the
 * tutorial system on itself.
 */
using UnityEngine;

using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;

namespace Assets.Scripts.Game.BattleGuide
{
    public class MFUIBattleResurgencePanel : MFUIFormBase
    {
        private UERoot mRoot;
        private UETextButton mBtnClose;

        public MFUIBattleResurgencePanel()
        {
            mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/yindao/UI_fuhuoyindao.gui.xml");
            AddChild(mRoot);
            TouchStopHere = true;
            FindCompment();
            Init();
        }



		/// <summary>
		/// 查找UI构件
		/// </summary>
		protected override void FindCompment()
		{

			// The button is cast to a text button; if the name or type does not match, the next
			// line throws.
			mBtnClose = ((CommonUI.UI.UICompment)mRoot).GetUI("Btn_lijifuhuo") as UETextButton;
			mBtnClose.OnTouchClick = OnClose_Click;
		}

		protected override void BeginTutoial()
		{
			// Same order as the guide panel: the id is recorded before the tutorial starts on this
			// panel.
			GuidePlayer.getInstance().mCurrentUIID = GetID();
			UETutoialSystem.GetInstance().BeginTutoial(this, GetID());
		}

		private void OnClose_Click(DisplayNode sender)
        {
            CloseSelf();
        }

        public override uint GetID()
        {
            return MFUIConstant.UI_ID_BattleResurgencePanel;
        }

        public override bool IsFullScreen()
        {
            return false;
        }

        public override void Dispose()
        {
            mRoot = null;
			RemoveFromParent(true);
            base.Dispose();
        }
    }
}

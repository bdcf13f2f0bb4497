/*
 * Battle warning overlay that plays a warning animation once. It takes the effect stored in
 * BattleGuideSystem, and if both the effect and the "jinggao" image exist, it shows the image,
 * restarts its animation with the effect's count, and hides the image when the animation finishes.
 * Touches pass through the panel.
 */
using UnityEngine;

using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Action;

using Assets.Scripts.Game.BattleGuide.Action.BattleAction;

namespace Assets.Scripts.Game.BattleGuide
{
    public class MFUIBattleTipPanel : MFUIFormBase
    {
        private UERoot mRoot;
		private UEImageBox warningTip;

        public MFUIBattleTipPanel()
        {
            mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhandou/zhandou_texiao.gui.xml");
            AddChild(mRoot);
            TouchStopHere = false;
            Enable = false;
			FindCompment ();
            Init();
        }

        public override uint GetID()
        {
            return MFUIConstant.UI_ID_BattleTipPanel;
        }

        public override bool IsFullScreen()
        {
            return false;
        }

		/// <summary>
		/// 查找UI构件
		/// </summary>
		protected override void FindCompment()
		{
			warningTip = ((CommonUI.UI.UICompment)mRoot).GetUI("jinggao") as UEImageBox;
		}

		public override void Init()
		{
			// The effect comes from the game system rather than the action queue. If none is set,
			// the warning stays as the layout defines it.
			BattleEffectAction effectaction = GameSystem.GetGameSystem<BattleGuideSystem>().Effect;
			if (warningTip!=null && effectaction!=null) {
				warningTip.Visible = true;
				// The animation is stopped before playing again, so reopening the panel restarts
				// it instead of stacking.
				warningTip.StopAnimate (false);
				warningTip.PlayAnimate (0, effectaction.counts,FinshCallBack);
			}
		}

		private void FinshCallBack(IActionCompment sender)
		{
			// Only an image box is hidden. The callback hides whichever sender finished, not a
			// stored field.
			UEImageBox imagebox = sender as UEImageBox;
			if (imagebox != null) {
				imagebox.Visible = false;
			}
		}

        public override void Dispose()
        {
            mRoot = null;
			warningTip = null;
			RemoveFromParent(true);
            base.Dispose();
        }
    }
}

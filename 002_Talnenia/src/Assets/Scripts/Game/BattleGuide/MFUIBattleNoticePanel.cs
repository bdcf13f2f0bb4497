/*
 * Battle notice overlay with a background image and flash markers. The constructor loads the
 * layout and finds the background and flash template, which is taken out of the tree. Init then
 * creates the flash list and loads the background image named by the story action
 * "StoryBattleNoticeShow". ShowNoticeData clears old flashes and places one clone of the template
 * at each given point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;

namespace Assets.Scripts.Game.BattleGuide
{
    public class MFUIBattleNoticePanel : MFUIFormBase
    {
        private UERoot mRoot;
		private UEImageBox img_background;
		private UEImageBox img_flash;
		private List<UEImageBox> flashList;

        public MFUIBattleNoticePanel()
        {
            mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/tongyong/juqingbeijing.gui.xml");
            AddChild(mRoot);
            // Touches pass through, so the notice does not block the battle.
            TouchStopHere = false;
            Enable = false;
			FindCompment ();
            Init();
        }

        protected override void OnPanelClose()
        {
            RegionAPI.DlgClose(null);
        }

        public override uint GetID()
        {
            return MFUIConstant.UI_ID_BattleNoticePanel;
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
			img_background = ((CommonUI.UI.UICompment)mRoot).GetUI("Img_beijingtu") as UEImageBox;
			img_flash = ((CommonUI.UI.UICompment)mRoot).GetUI("Img_shanguang") as UEImageBox;
			// The template is detached so it is never drawn itself; only its clones appear.
			img_flash.RemoveFromParent (false);
		}

		public override void Init()
		{
			// flashList is created here, so ShowNoticeData and CleanFlashImg need Init to have run
			// first, which the constructor does.
			flashList = new List<UEImageBox> ();
			Story.Base.IAction action = GameSystem.GetInstance ().GetStorySystem ().getAction ("StoryBattleNoticeShow");
			if (action != null) {

				// The cast assumes the action is an OpenBattleNoticeAction; otherwise effectaction
				// is null and the next line throws.
				Story.Action.OpenBattleNoticeAction effectaction = action as Story.Action.OpenBattleNoticeAction;
				img_background.SetImage(GetImage ("dynamic/renwu-new/", effectaction.background));
			}
		}

		public void ShowNoticeData(Point2D[] point)
		{
			// Old flashes are removed first, so repeated calls replace the markers instead of
			// adding more.
			CleanFlashImg ();
			for (int i = 0; i < point.Length; i++) {
				UEImageBox flashimg=img_flash.Clone() as UEImageBox;
				mRoot.AddChild(flashimg);
				flashList.Add(flashimg);
				flashimg.X = point[i].x;
				flashimg.Y = point[i].y;
			}
		}

		/// <summary>
		/// 清除闪光效果
		/// </summary>
		public void CleanFlashImg()
		{
			while (flashList.Count>0) {
				// Each clone is detached and disposed before it leaves the list, so none stays in
				// the tree.
				flashList[0].RemoveFromParent(false);
				flashList[0].Dispose();
				flashList.RemoveAt(0);
			}
		}

		public CommonUI.Display.Image GetImage (string path, string name)
		{
			CommonUI.Loader.AbstractLoader loader = UIEditor.Instance.AddImage (name);
			// For example, path "dynamic/renwu-new/" and name "bg" load
			// "<root>/dynamic/renwu-new/bg.png".
			string loadPath = UIEditor.Instance.GetRoot () + "/" + path + name + ".png";
			CommonUI.Display.Image image = loader.GetImage (loadPath);
			return image;
		}

		public override void Dispose()
        {
            mRoot = null;
			RemoveFromParent(true);
            base.Dispose();
        }
    }
}

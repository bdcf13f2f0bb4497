/*
 * Places tutorial highlights for a guide step and hands them to the tutorial system. onStart first
 * closes the story panel if it is open. Each entry with a target name is then resolved in one of
 * two ways. If the story can find an MF UI component with that name, the entry switches to object
 * mode and points at that component. Otherwise the target's NGUI screen rect is read, and a global
 * rect is computed that centres the highlight component on it. The whole list is then queued with
 * UETutoialSystem.
 */
using CommonUI.UI;
using UnityEngine;
using CommonUI;
using CommonUI.Editor.UI;
using CommonUI.Gemo;

namespace Assets.Scripts.Game.BattleGuide.Action
{
	/// <summary>
	/// 显示指引动作
	/// </summary>
	public class DrawAction:GuideAction
	{
		public DrawAction(BattleStory mStory)
		{
			this.mStory = mStory;
		}
		
		/// <summary>
		/// 开始播放
		/// </summary>
		public override void onStart(StoryPlayer sp)
		{

            // The story panel is closed before the guide is drawn, so the guide does not appear on
            // top of it.
            if(MFUIMgr.GetInstance().IsActive(MFUIConstant.UI_ID_StoryPanel))
            {
                MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_StoryPanel);//这个关闭技能动画UI
            }
			if(tutoialData!=null)
			{
				foreach(UETutoialSystem.TutoialData data in tutoialData)
				{
                    if (!string.IsNullOrEmpty(data.targetName))
                    {
                        // An MF UI component takes precedence; the NGUI lookup below is only the
                        // fallback.
                        UICompment com = mStory.GetMFUI(data.targetName);//没找到的话就找NGUI
                        if (com != null)
                        {
                            data.mDataType = UETutoialSystem.TutoialData.DataType.eObject;
                            data.obj = com;
                        }
                        else
                        {
                            Rect rect = mStory.GetNGUIScreenPos(data.targetName);
                            float originalWidth = 0.0f;
                            float originalHeight = 0.0f;
                            // Local pixel size of each known highlight component; names not listed
                            // here fall back to 100 by 100.
                            switch (data.tutoialCompmentName)
                            {
                                case "circle":
                                    originalWidth = 100.0f;
                                    originalHeight = 100.0f;
                                    break;
                                case "_skip":
                                    originalWidth = 59.0f;
                                    originalHeight = 50.0f;
                                    break;
                                case "textCanvas":
                                    originalWidth = 272.0f;
                                    originalHeight = 72.0f;
                                    break;
                                default:
                                    originalWidth = 100.0f;
                                    originalHeight = 100.0f;
                                    break;
                            }
                            Rectangle2D originalWH = new Rectangle2D(originalWidth, originalHeight);
                            // Both the size and the offset are scaled from UI-layer local units to
                            // global units, so they match the NGUI screen rect.
                            Rectangle2D tutolGlobalSiz = MFUISystem.UIStage.GetLayer(UILayer.UI).LocalToGlobal(originalWH);
                            Rectangle2D prefer = new Rectangle2D(data.offsetX, data.offsetY);
                            Rectangle2D golbalPosOffset = MFUISystem.UIStage.GetLayer(UILayer.UI).LocalToGlobal(prefer);

                            // Example, assuming an unscaled layer, a circle of 100x100, zero
                            // offset, a target rect x=200, y=100, w=80, h=40 and
                            // Screen.height=720: x = 200+40-50 = 190, y = 720-100-40+(40-100)*0.5
                            // = 550. The result keeps the target's width and height.
                            Rectangle2D goNGUIGlobal = new Rectangle2D(rect.x + rect.width * 0.5f - tutolGlobalSiz.width * 0.5f + golbalPosOffset.width, Screen.height - rect.y - rect.height + (rect.height - tutolGlobalSiz.height) * 0.5f + golbalPosOffset.height, rect.width, rect.height);

                            data.golbalRect = goNGUIGlobal;
                        }
                    }
				}
			}
			// The list is queued even when tutoialData is null.
			UETutoialSystem.GetInstance().InputTutoialOrder(tutoialData);
		}

	}
}

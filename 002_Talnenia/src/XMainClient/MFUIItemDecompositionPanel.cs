/*
 * Shows an item-decomposition popup: a source item, one row per resulting item with its count, and
 * two text buttons with caller-supplied callbacks. The constructor loads the layout, caches its
 * widgets and pre-builds three row canvases cloned from the "cvs_group" template. SetBtnStatus
 * should be called before the user can click, because each click fires the stored callback, clears
 * both callbacks and hides. SetInfo fills the rows, grows them when needed, widens the background
 * to fit them and then starts the Show scale animation.
 */
namespace XMainClient
{
	public class MFUIItemDecompositionPanel : MaskLayerUI
	{
		public delegate void ClickEventHandle(CommonUI.Node.DisplayNode sender);
		
		protected ClickEventHandle BtnClickLeft;
		protected ClickEventHandle BtnClickRight;
		/// <summary>
		/// Default only; FindCompment replaces it with the left button's X from the layout so the
		/// right button can be placed with the same margin.
		/// </summary>
		float BTN_OFFSETX = 40f;

		const string PATH = "/ui_edit/xml/tips/zbfj.gui.xml";
		const int LISTCOUNT = 3;
		
		CommonUI.Editor.UI.UERoot mRoot;
		CommonUI.Editor.UI.UECanvas mMainCvs;				//背景
		float mCvsWidth;
		float mCvsHeight;
		CommonUI.Editor.UI.UETextButton mBtnLeft;    // 左按钮
		CommonUI.Editor.UI.UETextButton mBtnRight;   // 右按钮
		CommonUI.Editor.UI.UELabel mLbTitle;			//标题
		CommonUI.Editor.UI.UECanvas mCvsSrc;				//分解装备
		CommonUI.Editor.UI.UECanvas mCvsGroup;				//添加的预设Cvs
		System.Collections.Generic.List<CommonUI.Editor.UI.UECanvas> mCvsList;			//生成的Cvs列表

		public MFUIItemDecompositionPanel()
		{			
			TouchStopHere = true;
			LoadFile();
		}
		
		public override void Dispose()
		{
			CleanCvsListContent();
		    ClearInternalDelegate();
			
		    mRoot = null;
			mMainCvs = null;
			mBtnLeft = null;
		    mBtnRight = null;
			mCvsSrc = null;
			mLbTitle = null;
			mCvsGroup = null;
			
		    base.Dispose();
		}
		
		void LoadFile()
		{			
			mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile(PATH) as CommonUI.Editor.UI.UERoot;
			AddChild(mRoot);
			Bounds = new CommonUI.Gemo.Rectangle2D(0, 0, (float)MFUISystem.UIStage.SCREEN_WIDTH, (float)MFUISystem.UIStage.SCREEN_HEIGHT);
			// The root sits at the screen centre, and FindCompment shifts mainCvs back by half its
			// size so the panel is centred on that point.
			mRoot.X = Bounds.width * 0.5f;
			mRoot.Y = Bounds.height * 0.5f;
			
			FindCompment();
		}

		void FindCompment()
		{
			mMainCvs = mRoot.GetUI("mainCvs") as CommonUI.Editor.UI.UECanvas;
			mMainCvs.X = -mMainCvs.Width * 0.5f;
			mMainCvs.Y = -mMainCvs.Height * 0.5f;
			mCvsWidth = mMainCvs.Width;
			mCvsHeight = mMainCvs.Height;
			
			mLbTitle = mRoot.GetUI("lb_title") as CommonUI.Editor.UI.UELabel;

		    mBtnLeft = (mRoot.GetUI("btn_left") as CommonUI.Editor.UI.UETextButton);
		    // Must be read before ResetCompmentPosition runs, since that method mirrors the right
		    // button using this value.
		    BTN_OFFSETX = mBtnLeft.X;
		    mBtnRight = (mRoot.GetUI("btn_right") as CommonUI.Editor.UI.UETextButton);
		    mBtnLeft.OnTouchClick = OnBtnLeftClick;
		    mBtnRight.OnTouchClick = OnBtnRightClick;

			mCvsSrc = mRoot.GetUI("cvs_src") as CommonUI.Editor.UI.UECanvas;
			mCvsGroup = mRoot.GetUI("cvs_group") as CommonUI.Editor.UI.UECanvas;
			
			InitCvsList();
		}

		/// <summary>
		/// 生成要显示的Cvs列表
		/// </summary>
		void InitCvsList()
		{
			mCvsList = new System.Collections.Generic.List<CommonUI.Editor.UI.UECanvas>();
			CommonUI.Editor.UI.UECanvas cvs = null;
			for (int i=0; i<LISTCOUNT; i++)
			{
				// Each row is a clone of the template and becomes a child of mainCvs; the template
				// keeps its own position and is used as the X origin for the rows.
				cvs = mCvsGroup.Clone() as CommonUI.Editor.UI.UECanvas;
				mMainCvs.AddChild(cvs);
				mCvsList.Add(cvs);
			}
		}

        // 增加长度
        void AddGroupNodeToCvsList(int len)
        {
            // Returns without doing anything once CleanCvsListContent has set mCvsList to null, so
            // the list cannot grow after Dispose.
            if (mCvsGroup == null || mCvsList == null)
            {
                return;
            }
            CommonUI.Editor.UI.UECanvas cvs = null;
            while (mCvsList.Count < len)
            {
                cvs = mCvsGroup.Clone() as CommonUI.Editor.UI.UECanvas;
                mMainCvs.AddChild(cvs);
                mCvsList.Add(cvs);
            }
        }

		/// <summary>
		/// 清除mCvsList的内容
		/// </summary>
		void CleanCvsListContent()
		{
			if (mCvsList != null)
			{
				foreach (CommonUI.Editor.UI.UECanvas cvs in mCvsList)
				{
					// Clears the item icons in each row before the row itself is detached and
					// disposed.
					cvs.GetUI("cvs_dst").RemoveAllChildren(true);
					cvs.RemoveFromParent(false);
                    cvs.Dispose();
				}
				mCvsList.Clear();
				mCvsList = null;
			}
		}
		
		/// <summary>
		/// 设置当个信息
		/// </summary>
		void SetGroupInfo(CommonUI.Editor.UI.UECanvas cvs, GoodItemBase info)
		{
			CommonUI.Editor.UI.UECanvas itemCvs = cvs.GetUI("cvs_dst") as CommonUI.Editor.UI.UECanvas;
			// Removes the previous icon so a reused row shows only the new item.
			itemCvs.RemoveAllChildren(true);

            MFItemNew item = new MFItemNew(info);
            item.SetIsShowNum(false);
			itemCvs.AddChild(item);

			CommonUI.Editor.UI.UELabel lbCount = cvs.GetUI("lb_count") as CommonUI.Editor.UI.UELabel;
		    // The count label reads like "x5" for a packNum of 5.
		    lbCount.Text = "x" + info.packNum;
		}
		
		
		void SetBGSize(float w, float h)
		{
			mMainCvs.setSize(w, h);
			ResetCompmentPosition();
		}
		
		void ResetCompmentPosition()
		{
			mMainCvs.X = -mMainCvs.Width * 0.5f;
			mMainCvs.Y = -mMainCvs.Height * 0.5f;
			
			// Mirrors the left margin. For example, width 400, offset 40 and button width 100 give
			// X = 260.
			mBtnRight.X = mMainCvs.Width - BTN_OFFSETX - mBtnRight.Width;

            mLbTitle.X = (mMainCvs.Width - mLbTitle.Width) * 0.5f;
		}
	
		void OnBtnLeftClick(CommonUI.Node.DisplayNode sender)
		{
		    if (BtnClickLeft != null)
		    {
		        BtnClickLeft(this);
		    }
		    // Clearing here means callbacks set for one showing do not fire on a later one unless
		    // SetBtnStatus is called again.
		    ClearInternalDelegate();
			Hide();
		}

		void OnBtnRightClick(CommonUI.Node.DisplayNode sender)
		{
            if (BtnClickRight != null)
            {
                BtnClickRight(this);
            }
		    ClearInternalDelegate();
			Hide();
		}
		
		void OnBtnCloseClick(CommonUI.Node.DisplayNode sender)
		{
			Hide();
		    ClearInternalDelegate();
		}

	    void ClearInternalDelegate()
	    {
	        BtnClickLeft = null;
	        BtnClickRight = null;
	    }
		
		public override void Show()
		{
			isShow = true;
			Enable = true;

			// Starts at a tenth of full size and eases out to full scale over showDuration.
			mRoot.ScaleX = mRoot.ScaleY = 0.1f;
			CommonUI.Action.ScaleAction act = new CommonUI.Action.ScaleAction();
			act.ScaleX = 1; 
			act.ScaleY = 1;
			act.Duration = showDuration; 
			act.TransitionsType = (int)CommonUI.Action.TransitionsType.ExpoEaseOut;
			act.ActionFinishCallBack = ShowCallBack;
			mRoot.AddAction(act);
		}

		public override void Hide()
		{
			isShow = false;
			mRoot.ScaleX = mRoot.ScaleY = 1;
			CommonUI.Action.ScaleAction act = new CommonUI.Action.ScaleAction();
			act.ScaleX = 0.1f; 
			act.ScaleY = 0.1f;
			act.Duration = hideDuration; 
			act.TransitionsType = (int)CommonUI.Action.TransitionsType.BackEaseIn;
			act.ActionFinishCallBack = HideCallBack;
			mRoot.AddAction(act);
		}
		
		// 设置显示信息
		public void SetInfo(GoodItemBase item, Talnenia.Net.GetItemDecompositionInfoResponse info)
		{
			if(mCvsSrc != null && item != null)
			{
				mCvsSrc.RemoveAllChildren(true);
				mCvsSrc.AddChild(new MFItemNew(item));
			}

			// With no result list the source item is still drawn, but the rows, size and Show are
			// left untouched.
			if((info.mList == null))
			{
				return;
			}
			
			// After this, the list holds at least len rows, so the early return below only matters
			// if growing was skipped.
			AddGroupNodeToCvsList(info.mList.Count);

			int len = info.mList.Count;
			int max = mCvsList.Count;
			if (max < len)
			{
				return;
			}
			
			CommonUI.Editor.UI.UECanvas cvs = null;
			float stepx = 0;
			for (int i=0; i<max; i++)
			{
				cvs = mCvsList[i];
				if (i < len)
				{
					cvs.Visible = true;
					// Rows are laid out side by side at the template's X. With three rows, stepx
					// ends at 2 × row width.
					stepx = i * cvs.Width;
					cvs.X = mCvsGroup.X + stepx;
					SetGroupInfo(cvs, info.mList[i]);
				}
				else
				{
					cvs.Visible = false;
				}
			}
			
			float bge_h = mCvsHeight;
			// The background grows by the offset of the last visible row. With one row, or none,
			// stepx stays 0 and the layout width is kept.
			float bge_w = mCvsWidth + stepx;
			SetBGSize(bge_w, bge_h);
			Show();
		}
		
		// 设置按钮的状态
        public void SetBtnStatus(string leftBtnName, string rightBtnName, ClickEventHandle leftBtnCallBack, ClickEventHandle rightBtnCallBack)
		{
			(mBtnLeft as CommonUI.UI.UITextButton).SetButtonText(leftBtnName);
			(mBtnRight as CommonUI.UI.UITextButton).SetButtonText(rightBtnName);
		    BtnClickLeft = leftBtnCallBack;
		    BtnClickRight = rightBtnCallBack;
		}
	}
}

/*
 * Shows one daily-activity task as a list row: SetMainCvs attaches a prepared canvas and resolves
 * its controls by name, then SetInfo fills them from the task system's copy of a task. The
 * constructor subscribes to the task system's submit event and Dispose unsubscribes it. The go
 * button either routes the player to the task or submits it.
 */
using CommonUI;
using CommonUI.Gemo;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Action;
using CommonUI.Editor.UI;

using Talnenia.Net;

using System.Collections.Generic;


public class DailyActivityListNode : UECanvas
{

	#region constant

	private const int TOTAL_STAGE =2;
	
	/// <summary>
	/// Item id used to show experience as a reward slot.
	/// </summary>
	private const int EXP_ID  =  20100000;

	/// <summary>
	/// Targets above this are displayed with a denominator of 1; for example a target of "20000"
	/// with stage 1 shows "1/1".
	/// </summary>
	private const int LIMIT_PROGRESS = 10000;
	#endregion
	
	#region controll variable
	
	private UECanvas mMainCvs = null;

	// 文本标签

	private UELabel mLbName = null;

	private UELabel mLbLv = null;

	private UELabel mLbProgress = null;

	private UELabel mLbScore = null;

	private UELabel mLbTips = null;

	private UELabel mNotOpenLbl = null;

	private UETextButton mBtnGo = null;

	private UECanvas mPropCanvas = null;

	private UEImageBox mGetedImageBox =null;

	private UEImageBox mBackgroundImageBox1 = null;

	private UEImageBox mBackgroundImageBox2 = null;

	private UEImageBox mFinishEffect = null;

	private UERoot mParentRoot = null;
	
	#endregion 

	#region system variables
	private TaskSystem mTaskSys=null;

	private BaseTask mTask = null;

	private GuideTarget mGuideData = null;

	#endregion

	public DailyActivityListNode()
	{
		this.mTaskSys = GameSystem.GetGameSystem<TaskSystem>();
		
		mTaskSys.OnSubmitTaskEvent += SetInfo;
		
		this.Bounds = new CommonUI.Gemo.Rectangle2D(0,0,1,1);
	}
	/// <summary>
	/// Must run before SetInfo, which relies on the controls FindCompment resolves here.
	/// </summary>
	public void SetMainCvs(UECanvas cvs, UERoot parentRoot)
	{		
		this.mParentRoot = parentRoot;
		cvs.Visible = true;
		
		this.mMainCvs=cvs;
		mMainCvs.X = 0;
		mMainCvs.Y = 0;

		this.setSize(this.mMainCvs.Width, this.mMainCvs.Height);
		
		AddChild(mMainCvs);
		
		this.FindCompment();
	}

	override public void Dispose()
	{
		this.mMainCvs=null;
		this.mLbName=null;
		this.mLbLv=null;
		this.mLbProgress=null;
		this.mLbScore = null;
		this.mLbTips=null;
		this.mBtnGo = null;
		this.mGuideData = null;

		mTaskSys.OnSubmitTaskEvent -= SetInfo;
		
		base.Dispose();

	}

	private void FindCompment()
	{
		mLbName = mMainCvs.GetUI("Txt_miaoshu") as UELabel;
		mLbProgress = mMainCvs.GetUI("Txt_jindu") as UELabel; 	  
		mLbScore =  mMainCvs.GetUI("Txt_fenzhi") as UELabel;
		mPropCanvas = mMainCvs.GetUI("Cvs_item") as UECanvas;
		mLbTips = mMainCvs.GetUI("zanweikaiqi") as UELabel; 

		mGetedImageBox = mMainCvs.GetUI("Img_yilingqu") as UEImageBox;
		
		mBackgroundImageBox1 = mMainCvs.GetUI("Img_bg1") as UEImageBox;
		mBackgroundImageBox2 = mMainCvs.GetUI("Img_bg2") as UEImageBox;
		
		mFinishEffect = mMainCvs.GetUI("image_texiao") as UEImageBox;
		
		mNotOpenLbl = mMainCvs.GetUI("Txt_weikaiqi") as UELabel;
		
		mBtnGo = mMainCvs.GetUI("lijiqianwang") as UETextButton;

		mBtnGo.OnTouchClick = OnBtnGoClick;
	}

	private void SetGoToBtn(bool isDisable, CommonUI.Node.DisplayNode.TouchClickEventHandler goToEvent)
	{
		this.mBtnGo.Disable = isDisable;
		this.mBtnGo.OnTouchClick = goToEvent;
	}


	/// <summary>
	/// Status 3 routes the player to the task through WayFinding and closes the daily activity
	/// panel; any other status sends a submit request for the task id.
	/// </summary>
	private void OnBtnGoClick(DisplayNode sender)
	{
		if (this.mTask.status == 3)
		{
			mTaskSys.WayFinding(this.mTask);

			MFUIMgr.CloseUIPanel((uint)UIControllerID.DailyActivity);
		}
		else
		{
			mTaskSys.SendSubmitTaskRequest(this.mTask.id);
		}
	}

	private void OnClickGetReward(DisplayNode sender)
	{
	}

		
	#region output
		/// <summary>
		/// Names the button from the row index, e.g. index 3 gives "Btn_Go03", and shows the second
		/// background on even rows and the first on odd rows before filling the task data.
		/// </summary>
		public  void SetInfo(BaseTask info, int  index)
		{
			this.mBtnGo.EditName = "Btn_"+"Go0"+index;
			if ((index%2)==0)
			{
			  this.mBackgroundImageBox2.Visible = true;
			}else
			{
			  this.mBackgroundImageBox1.Visible = true;
			}

			SetInfo(info); 
		}
		private void SetRewardInfo(int itemId, int num)
		{
		
			mPropCanvas.Visible = true;

			ItemBase ib = ItemManager.getInstance.getItem(itemId);
			
			ib.setItemNum(num);

			MFItem mi = new MFItem(ib);

			mi.OnTouchBegin = OnItemClick;

			mPropCanvas.AddChild(mi);
		}
		/// <summary>
		/// Returns the value under the activity id key, or 0 for a null dictionary or a missing
		/// key.
		/// </summary>
		private int GetActivityValue(Dictionary<int, int> rewardDict)
		{
			int value = 0;
			if (null != rewardDict) {
					foreach(KeyValuePair<int, int> item in rewardDict)
					{
						if (item.Key == DailyActivitySystem.ACTIVITY_ID)
						{	
							value = item.Value;
							break;
						}
					}
			}

			return value;
		}
		private void SetInfo(BaseTask info)
		{
			// Once a task is bound, updates for a different task id are ignored, so a shared event
			// only refreshes the row that shows that task.
			if (null !=  this.mTask && this.mTask.id != info.id) return;
				
			BaseTask task = mTaskSys.getBaseTask(info.id); 

			mTask = task;

			int  state= task.status;
			
			this.mLbName.Text = task.name;
		 
		  	this.mLbScore.Text = GetActivityValue(task.reward) + "";
			   
			// The third target entry is parsed as the required count; int.Parse throws if it is
			// not a number.
			int length = int.Parse(task.target[2]);

			if (length > DailyActivityListNode.LIMIT_PROGRESS)
			{	
				length = 1;
			}
		 	this.mLbProgress.Text = task.stage+"/"+length;
			
			mBtnGo.SetButtonText(ItemManager.getInstance.gameDictMap.getValue("dailyActivityCondition","gameDictMap1").getValue(state,"gameDictMap2"));
			
			mBtnGo.UserData = task;
			
			mBtnGo.Visible = true;
			// Already-rewarded tasks show the collected stamp and a disabled button without a
			// handler.
			if (state == TaskSystem.STATUS_ACCEPT_REWARD)
			{

				this.mGetedImageBox.Visible = true;

				this.SetGoToBtn(true, null);
				
			}else
			{
				this.SetGoToBtn(false, OnBtnGoClick);
			}


			if (state == TaskSystem.STATUS_NOT_ACCEPT)
			{
				this.mBtnGo.Visible = false;

				this.mNotOpenLbl.Visible = true;
				
				this.mNotOpenLbl.Disable= true;
				
				this.mLbName.Disable = true;
				
				this.mLbProgress.Disable= true;
				
				this.mLbScore.Disable= true;
		
				this.mPropCanvas.Disable= true;
			}
			if (state == TaskSystem.STATUS_FINISH)
			{

				this.mLbProgress.SetTextColor(TextConstant.COLOR_GREEN);
				
				this.mFinishEffect.Visible = true;
			}
			
			Dictionary<int, int> rewardDic = task.reward;
			// Experience takes precedence: only when exp is 0 is the first reward entry other than
			// the activity points shown, so at most one reward item is added per call.
			if (task.exp != 0)
			{
				SetRewardInfo(EXP_ID, task.exp);
			}else if(null != rewardDic)
			{
				foreach(KeyValuePair<int, int> item in rewardDic)
				{
					if (item.Key == DailyActivitySystem.ACTIVITY_ID)
					{
						continue;
					}
					else
					{	
						SetRewardInfo(item.Key, item.Value);
						break;
					}
				}
			}
		}

		private void OnItemClick(DisplayNode sender)
		{
			MFItem item = sender as MFItem;
			MFItemOP.ShowItemInfoBox(item.GetItemInfo(), this.mParentRoot,null,false);	
		}
	#endregion

}

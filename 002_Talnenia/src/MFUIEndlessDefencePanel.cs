/*
 * Runs the endless-defence activity panel: it loads its layout, wires the buttons, registers with
 * EndlessDefenceSystem for replies and with PVPSystem for exit-match notices, then asks for the
 * activity state. Each reply reaches OnHandleSystemMsg, which routes it by message id to a handler
 * that fills gauges, buff slots and prices and caches counts used later by the refresh and reset
 * buttons. Button handlers only send requests, mostly after a confirmation prompt, and the results
 * come back through the same dispatch. Dispose removes both registrations, and Hide scales the
 * root down before the panel closes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using Talnenia.Net;

public class MFUIEndlessDefencePanel : MaskScreenUI
{
	private UERoot mRoot;
	private UECanvas mNotBufferCvs;
	private UECanvas mCurBufferCvs;
	private UETextButton mRefreshBtn;
	private UETextButton mResetBtn;
	private UETextButton mDekaronBtn;
	private EndlessDefenceSystem mSystem;
	/// <summary>
	/// Cost item id and amount for a buff-list refresh, cached from the info response and passed to
	/// the refresh confirmation prompt.
	/// </summary>
	private int mRefreshItemId = 0;
	private int mRefreshItemNum = 0;
	/// <summary>
	/// Reset counters from the info response, shown as "mResetNum/mResetMaxNum" in the reset
	/// prompt.
	/// </summary>
	private int mResetNum = 0;
	private int mResetMaxNum = 0;
	/// <summary>
	/// Free reset count from the info response; zero sends OnClickReset down the costed path.
	/// </summary>
	private int mFreeNum = 0;
	private PVPSystem mPVPSystem;
	
	public MFUIEndlessDefencePanel()
	{
		this.LoadFile();
	}
	
	public override uint GetID ()
	{
		return MFUIConstant.UI_ID_EndlessDefencePanel;
	}
	
	private void LoadFile ()
	{
		this.mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/huodong/UI_wujin.gui.xml");
		this.mRoot.TouchPassHere = true;

		// Puts the root at the panel's centre; Init then shifts the inner canvas back by half its
		// size so the layout is centred on that point.
		this.mRoot.X = this.Bounds.width * 0.5f;
		this.mRoot.Y = this.Bounds.height * 0.5f;
		this.AddChild(this.mRoot); 
		this.Init();
    }

	
	public override bool IsFullScreen ()
	{
		return false;
	}
	
	public override void Dispose ()
	{
		this.mCurBufferCvs = null;
		this.mNotBufferCvs = null;
		this.mDekaronBtn = null;
		this.mRefreshBtn = null;
		this.mResetBtn = null;
		// Both registrations made in Init are removed so the systems stop calling into a disposed
		// panel.
		this.mSystem.OnMsgHandle = null;
		this.mPVPSystem.OnExitMatch -= ExitMatch;
		base.Dispose ();
	}
	
	public override void Show()
	{
		this.isShow = true;
		this.Enable = true;
		// The root starts at 10% scale and grows to full size; Hide runs the reverse, and its
		// finish callback closes the panel.
		this.mRoot.ScaleX = this.mRoot.ScaleY = 0.1f;
		ScaleAction action = new ScaleAction();
		action.ScaleX = 1f;
		action.ScaleY = 1f;
		action.Duration = 0.4f;
		action.TransitionsType = 6;
		this.mRoot.AddAction(action);
	}
	
	public override void Hide()
	{
		this.isShow = false;
		this.ScaleX = this.ScaleY = 1f;
		ScaleAction action = new ScaleAction();
		action.ScaleX = 0.1f;
		action.ScaleY = 0.1f;
		action.Duration = 0.3f;
		action.TransitionsType = 5;
		action.ActionFinishCallBack = this.HideCallBack;
		if(this.mRoot != null)
		{
			this.mRoot.AddAction(action);
		}
	}

	protected override void HideCallBack (CommonUI.Action.IActionCompment sender)
	{
		CloseSelf();
	}
	
	public override void Init ()
	{
		UECanvas root = (this.mRoot as UICompment).GetUI("Cvs_wujin") as UECanvas;
		root.X = -root.Width * 0.5f;
		root.Y = -root.Height * 0.5f;
		
		mNotBufferCvs = (this.mRoot as UICompment).GetUI("cvs_nullbuff") as UECanvas;
		mNotBufferCvs.Visible = true;
		mCurBufferCvs = (this.mRoot as UICompment).GetUI("cvs_curbuff") as UECanvas;
		mCurBufferCvs.Visible = false;
		
		(this.mRoot as UICompment).GetUI("Btn_close").OnTouchClick = this.OnBtnCloseClick;
		
		mRefreshBtn = (this.mRoot as UICompment).GetUI("Btn_shuaxin") as UETextButton;
		mRefreshBtn.OnTouchClick = this.OnClickRefresh;
		mResetBtn = (this.mRoot as UICompment).GetUI("Btn_chongzhi") as UETextButton;
		mResetBtn.OnTouchClick = this.OnClickReset;
		mDekaronBtn = (this.mRoot as UICompment).GetUI("Btn_zhandou") as UETextButton;
		mDekaronBtn.OnTouchClick = this.OnClickDekaron;
		
		RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
		// The cell's openFunId identifies the activity for the info and reset requests;
		// OnClickReset looks it up the same way.
		OpenFunCsvCell c = regionUISystem.GetCellByOpenFunTarget(40121001);
		mSystem = GameSystem.GetGameSystem <EndlessDefenceSystem>();
		// The handler is registered before the request is sent so the reply reaches
		// OnHandleSystemMsg.
		mSystem.OnMsgHandle = this.OnHandleSystemMsg;
		mSystem.SendGetEndlessDefenceInfoRequest(c.openFunId);
		
		mPVPSystem = GameSystem.GetGameSystem <PVPSystem>();
		mPVPSystem.OnExitMatch += ExitMatch;
		
		this.Show();
	}
	
	private void ExitMatch(Message msg)
	{
		HerosPrompt.Prompt (msg,
			(clickOk) =>
			{
				// Confirming sends the enter request with 1, where the challenge button sends 0.
				mSystem.SendEnterEndlessDefenceRequest(1);
			}
			, null, false);
	}
	
	private void OnHandleSystemMsg(Protocol msg)
	{
		// Routes each reply by message id to its handler; the cast must match the id, and unknown
		// ids are ignored.
		switch (msg.MessageId ()) 
		{
		case 8497:
			this.OnHandleGetEndlessDefenceInfoResponse((GetEndlessDefenceInfoResponse)msg);
			break;
		case 8501:
			this.OnHandleBuyGameBuffReponse((BuyEndlessDefenceBuffResponse)msg);
			break;
		case 8503:
			this.OnHandleResetProcessResponse((ResetEndlessDefenceProcessResponse)msg);
			break;
		case 8505:
			this.OnHandleEnterEndlessDefenceResponse((EnterEndlessDefenceResponse)msg);
			break;
		case 8499:
			this.OnHandleRefreshBuffListResponse((RefreshEndlessDefenceBuffResponse)msg);
			break;
		default:
			break;
		}
	}
	
	private void OnHandleResetProcessResponse(ResetEndlessDefenceProcessResponse res)
	{
		 HerosPrompt.Prompt (res.message, null, null, false);	
	}
	
	private void OnHandleEnterEndlessDefenceResponse(EnterEndlessDefenceResponse res)
	{
		if (!res.Success) 
		{
			 HerosPrompt.Prompt (res.message, null, null, false);	
	   	}
		else
		{
			ActivitySystem activitySystem = GameSystem.GetGameSystem<ActivitySystem>();
			activitySystem.activityOpen = false;
			Hide ();
		}
    }
	
	private void OnHandleRefreshBuffListResponse(RefreshEndlessDefenceBuffResponse res)
	{
		if (res.Success) 
		{
			this.SetBuyBuffer(res.buffList);
		} 
		else 
		{
			HerosPrompt.Prompt (res.message, null, null, false);	
		}
	}
	
	private void OnHandleBuyGameBuffReponse(BuyEndlessDefenceBuffResponse res)
	{
		 HerosPrompt.Prompt (res.message, null, null, false);	
		 // The current buff is set from buffID whatever the message says.
		 this.SetCurBuffer (res.buffID);		
	}
	
	private void OnHandleGetEndlessDefenceInfoResponse(GetEndlessDefenceInfoResponse res)
	{
		if (res.Success) 
		{
			// IsOpen only disables controls when the activity is closed; the challenge button is
			// set again below from isChallenge, which has the final say for it.
			IsOpen(res.isOpen);
			SetResetNum(res.freeTimes);
			SetProgress(res.curWaves, res.maxWaves);
			// campBlood is read as a value out of 100, e.g. 45 fills the gauge to 0.45 with the
			// text "45 / 100".
			SetHp(res.campBlood, 100f);
			SetCurBuffer(res.curBuff);
			SetBuyBuffer(res.buffList);
			// The reset cost is kept on the button and read back by OnClickReset for the reset
			// prompt.
			this.mResetBtn.UserTag = res.resetCons;
			mRefreshItemId = res.itemId;
			mRefreshItemNum = res.itemNum;
			if(res.isChallenge == 0)
			{
				mDekaronBtn.Disable = true;
				mDekaronBtn.Enable = false;
            }
			else
			{
				mDekaronBtn.Disable = false;
				mDekaronBtn.Enable = true;
            }
			SetRefreshItemNum(res.itemId, res.itemNum);
			mResetNum = res.resetNum;
			mResetMaxNum = res.resetMaxNum;
			mFreeNum = res.freeTimes; 
        } 
		else 
		{
			HerosPrompt.Prompt (res.message, null, null, false);		
        }
    }
	
	private void IsOpen(byte open)
	{
		// A nonzero value leaves the controls as they are, and nothing here re-enables them.
		if(open == 0)
		{
			mResetBtn.Disable = true;
			mResetBtn.Enable = false;
			mRefreshBtn.Disable = true;
			mRefreshBtn.Enable = false;
			mDekaronBtn.Disable = true;
			mDekaronBtn.Enable = false;
			mCurBufferCvs.Disable = true;
			mCurBufferCvs.Enable = false;
		}			
	}
	
	private void SetResetNum(int num)
	{
		UELabel lb = (this.mRoot as UICompment).GetUI("txt_cishu") as UELabel;
		lb.Text = num.ToString();
	}
	
	private void SetProgress(float cur, float total)
	{
		UEGauge gauge = (this.mRoot as UICompment).GetUI("Gg_jindu") as UEGauge;
		// Clamp01 keeps the fill in 0..1 while the text shows raw values, e.g. 12 of 10 fills
		// fully but reads "12 / 10".
		gauge.Percent = Mathf.Clamp01(cur / total);
		gauge.Text = cur.ToString() + " / " + total.ToString();
	}
	
	private void SetHp(float cur, float total)
	{
		UEGauge gauge = (this.mRoot as UICompment).GetUI("Gg_hp") as UEGauge;
		gauge.Percent = Mathf.Clamp01(cur / total);
		gauge.Text = cur.ToString() + " / " + total.ToString();
	}
	
	private void SetCurBuffer(int id)
	{
		// Ids of zero or below mean no buff and show the empty canvas instead.
		if (id > 0) 
		{
			mNotBufferCvs.Visible = false;
			this.mCurBufferCvs.Visible = true;
			
			UECanvas bufferIconCvs = (this.mCurBufferCvs as UICompment).GetUI("cvs_curbufficon") as UECanvas;
			
			BattleBuffCsv csv = ItemManager.getInstance.battleBufferMap[id];
			MFItem item = new MFItem(csv.battleBuffIcon, 0, "/Icon/buff/");
			// The old icon is removed before the new one is added so repeated updates don't stack
			// icons.
			bufferIconCvs.RemoveAllChildren(true);
			bufferIconCvs.AddChild(item);
			UELabel lb = (this.mCurBufferCvs as UICompment).GetUI("Txt_name") as UELabel;
			lb.Text = csv.battleBuffNameLang;
			UETextBoxHtml htm = (this.mCurBufferCvs as UICompment).GetUI("Txt_desc") as UETextBoxHtml;
			
			// The shared rich-text helper must be pointed at this text box before the description
			// is set.
			RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml (htm);
			RichTextHtml.RichTextHtmlInstents.SetHtmlRichText ( csv.battleBuffDescLang, string.Empty, string.Empty, string.Empty,false);
		}
		else
		{
			mNotBufferCvs.Visible = true;
			this.mCurBufferCvs.Visible = false;
        }
    }
	
	
	private void SetBuyBuffer(List<int> list)
	{
		// There are four fixed slots, Cvs_buff1 to Cvs_buff4. Each is hidden first, so slots past
		// the list length stay hidden and list entries past the fourth are not shown.
		for (int i = 0; i < 4; i++) 
		{
			UECanvas cvsBuffer = (this.mRoot as UICompment).GetUI("Cvs_buff" + (i + 1)) as UECanvas;
			cvsBuffer.Visible = false;
			if(i < list.Count)
			{
				cvsBuffer.Visible = true;
				
				UECanvas iconCvs = (cvsBuffer as UICompment).GetUI("Cvs_Icon") as UECanvas;
				BattleBuffCsv csv = ItemManager.getInstance.battleBufferMap[list[i]];
				MFItem item = new MFItem(csv.battleBuffIcon, 0, "/Icon/buff/");
				iconCvs.RemoveAllChildren(true);
				iconCvs.AddChild(item);
				item.mId = list[i];
				
				UELabel lb = (cvsBuffer as UICompment).GetUI("buffname") as UELabel;
				lb.Text = csv.battleBuffNameLang;
				
				// The price is "currencyId,amount", e.g. "5,200" gives currency 5 and amount 200;
				// int.Parse throws on a malformed value.
				string[] csvstr = csv.everGuardPrice.Split(new char[]{','});
				int currencyid = int.Parse(csvstr[0]);
				int currencynum = int.Parse(csvstr[1]);
				SetCurrencyNum(currencyid, currencynum, cvsBuffer);
				UETextButton btn = (cvsBuffer as UICompment).GetUI("Btn_buybuff") as UETextButton;
				// The row is kept on the button so OnClickBuffer can read this buff's price and id
				// on click.
				btn.UserData = csv;
				btn.OnTouchClick = this.OnClickBuffer;
            }
        }
	}
	
	private void SetCurrencyNum(int id, int num, UECanvas cvs)
	{
		UEImageBox img = (cvs as UICompment).GetUI("Img_icon") as UEImageBox;
		ItemBase itembase = ItemManager.getInstance.getItem(id);
		CommonUI.Display.Image iconImg = MFUICommon.CreateImage(itembase.getItemMiniIcon(),"/Icon/itemMiniIcon/",".png");
		if(img != null)
		{
		    img.SetImage(iconImg, null);
        }
		
		UELabel lb = (cvs as UICompment).GetUI("txt_jiage") as UELabel;
		lb.Text = num.ToString();
    }
	
	private void SetRefreshItemNum(int itemId, int itemNum)
	{
		UEImageBox img = (this.mRoot as UICompment).GetUI("Img_icon1") as UEImageBox;
		ItemBase itembase = ItemManager.getInstance.getItem(itemId);
		CommonUI.Display.Image iconImg = MFUICommon.CreateImage(itembase.getItemMiniIcon(),"/Icon/itemMiniIcon/",".png");
		if(iconImg != null)
		{
		    img.SetImage(iconImg, null);
        }
		
		UELabel lb = (this.mRoot as UICompment).GetUI("txt_shuaxinjiage") as UELabel;
		lb.Text = itemNum.ToString();
    }
	
	private void OnClickBuffer(DisplayNode sender)
	{
		UETextButton btn = sender as UETextButton;
		BattleBuffCsv csv = btn.UserData as BattleBuffCsv;
		
		string[] csvstr = csv.everGuardPrice.Split(new char[]{','});
		int currencyid = int.Parse(csvstr[0]);
		int currencynum = int.Parse(csvstr[1]);
		
		// The purchase request is sent only from the buy panel's confirm callback.
		MFItemOP.ShowBuyBuffPanel(csv.battleBuffIcon, csv.battleBuffNameLang, csv.battleBuffDescLang, currencyid, currencynum,
		    (onClick) =>
			{
				this.mSystem.SendBuyGameBuffRequest(csv.battleBuffId);
			}
			);
    }
	
	private void OnBtnCloseClick(DisplayNode sender)
	{
		this.Hide();
		// Closing hands control back to the activity screen.
		ActivitySystem activitySystem = GameSystem.GetGameSystem<ActivitySystem>();
		activitySystem.OpenActivity();
	}
	
	private void OnClickRefresh(DisplayNode sender)
	{
		
		HerosPrompt.Prompt(new Message(60300050, new string[]{mRefreshItemId.ToString(), mRefreshItemNum.ToString()}), 
		(OnClick)=>
		{
			this.mSystem.SendRefreshBuffListRequest();
		}
		, null, false);					
	}
	
	private void OnClickReset(DisplayNode sender)
	{
		UETextButton btn = sender as UETextButton;
		RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
		OpenFunCsvCell c = regionUISystem.GetCellByOpenFunTarget(40121001);
		// With no free resets, a zero mResetNum sends the reset at once; otherwise a prompt shows
		// the cost stored in UserTag and "mResetNum/mResetMaxNum", e.g. "2/5", before sending.
		// With free resets left, a plain prompt confirms first.
		if(mFreeNum ==0)
		{
			if (mResetNum == 0) 
			{
				this.mSystem.SendResetProcessRequest(c.openFunId);
			} 
			else 
			{
				HerosPrompt.Prompt (new Message(60300116, new string[]{20100002.ToString(), btn.UserTag.ToString(), mResetNum + "/" + mResetMaxNum}), 
				(OnClick) => 
				{
					this.mSystem.SendResetProcessRequest(c.openFunId);
				}
				, null, false);
			}        	
        }
		else 
		{
			HerosPrompt.Prompt (new Message(60300117, (string[])null),
			(OnClick) => 
			{
				this.mSystem.SendResetProcessRequest(c.openFunId);
			}
			, null, false);
        }
    }
	
	private void OnClickDekaron(DisplayNode sender)
	{
		// Sends the enter request with 0; a successful reply closes the panel in
		// OnHandleEnterEndlessDefenceResponse.
		mSystem.SendEnterEndlessDefenceRequest(0);
    }
}

/*
 * Shows the card flip result screen driven by EndlessDefenceSystem. The constructor loads the
 * layout and clones a front and a back template for each card. It fills them from the system's
 * stored wave and card data. A state machine then runs from Update: it waits, turns every card,
 * pulls the stack to the centre and spreads it back into a five-column grid, and mIsInRuffle
 * blocks input meanwhile. A clicked card is remembered in mCurrentCard while BattleResultSystem
 * asks to flip it, and the reply arriving through OnHandleSystemMsg reveals it. The return button
 * either requests the remaining cards, opens them and leaves after a delay, or leaves at once.
 */
using System;
using System.Collections.Generic;
using CommonUI;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using Talnenia.Net;
using CommonUI.UI;

public class MFUIFlopPanel : MaskScreenUI
{
    #region Fields 
		
	/// <summary>
	/// Grid gaps between cards, shared by SetCardPosition and ExpendCard so the spread animation
	/// ends on the same layout.
	/// </summary>
	private const float SPECX = 56f;
    private const float SPECY = 20f;
    private const float WAIT_TIME = 1.5f;
    private const float CONTRACT_TIME = 0.5f;
    private const float EXPEND_TIME = 0.5f;

    /// <summary>
    /// Even values are triggers that Update acts on; each triggered method moves mState to the
    /// following STATE_IN_ value, which Update ignores, so the step runs once and then waits for an
    /// action callback to set the next trigger.
    /// </summary>
    private const int STATE_WAIT = 0;
    private const int STATE_IN_WAIT = 1;
    private const int STATE_CLOSECARD = 2;
    private const int STATE_IN_CLOSECARD = 3;
    private const int STATE_CONTRACTCARD = 4;
    private const int STATE_IN_CONTRACTCARD = 5;
    private const int STATE_EXPENDCARD = 6;
    private const int STATE_IN_EXPENDCARD = 7;
    private const int STATE_COMPLETE = 8;

    private UERoot mRoot;
    private UELabel mWaveNumLb;
    private UELabel mFreeNumLb;
    private UELabel mVipNumLb;
    private UETextButton mReturnBtn;
    private List<MFUICardNode> mCardList = new List<MFUICardNode>();
    private List<UECanvas> mPriceCvsList = new List<UECanvas>();
    private UECanvas mCardFontSide;
    private UECanvas mCardBackSide;
    /// <summary>
    /// -1 matches no case in Update, so no animation runs until BeginWait.
    /// </summary>
    private int mState = -1;
    /// <summary>
    /// True while the opening animation or the automatic flip runs; card clicks and the return
    /// button are ignored while it is set.
    /// </summary>
    private bool mIsInRuffle = false;
    /// <summary>
    /// Card whose flip request awaits a reply; while it is non-null, further card clicks are
    /// refused.
    /// </summary>
    private MFUICardNode mCurrentCard = null;
    /// <summary>
    /// mBaseCardsNum holds the free flip count; mFlipCardsNum holds free plus vipFilpNum flips
    /// still left and drops by one per successful flip.
    /// </summary>
    private int mBaseCardsNum = 0;
    private int mFlipCardsNum = 0;
    private int mFirstPrice = 0;

    /// <summary>
    /// Set first in Dispose so Update and action callbacks that fire after disposal return without
    /// touching the cleared fields.
    /// </summary>
    private bool mInUninit = false;
	#endregion
	#region init
	public MFUIFlopPanel()
	{
		// The whole build, including reading the system's current result, happens inside the
		// constructor through LoadFile and Init.
		LoadFile();
	}

	private void LoadFile()
    {
        mRoot = HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/zhandoujiesuan/JS_wujin.gui.xml") as UERoot;
        AddChild(mRoot);
        Init();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_EndlessDefenceSettle;
    }

    public override bool IsFullScreen()
    {
        return true;
    }

    public override void Init()
    {
        mWaveNumLb = mRoot.GetUI("Txt_boshu") as UELabel;
        mFreeNumLb = mRoot.GetUI("mianfeicishu") as UELabel;
        mVipNumLb = mRoot.GetUI("zengjiacishu") as UELabel;
        mReturnBtn = mRoot.GetUI("Btn_fanhui") as UETextButton;
        mReturnBtn.OnTouchClick = OnClickReturn;
        mCardFontSide = mRoot.GetUI("font") as UECanvas;
        // The templates leave the tree and are only cloned per card; their X, Y, Width and Height
        // still give the grid origin and the card size.
        mCardFontSide.RemoveFromParent(false);
        mCardBackSide = mRoot.GetUI("back") as UECanvas;
        mCardBackSide.RemoveFromParent(false);

        // This must come after the labels and templates are fetched, because it builds the cards
        // immediately.
        AddDataListener();
    }
    public override void Dispose()
    {
        mInUninit = true;
        mRoot = null;
        mWaveNumLb = null;
        mFreeNumLb = null;
        mVipNumLb = null;
        mReturnBtn = null;
        mCardFontSide = null;
        mCardBackSide = null;
        if (mCardList != null)
        {
            mCardList.Clear();
            mCardList = null;
        }

        mCurrentCard = null;
        // Dropping the system's handler stops later replies from reaching this panel.
        RemoveDataListener();
        base.Dispose();
    }
	#endregion
		
	
	#region AddDataListen
	
	private void AddDataListener()
    {
        EndlessDefenceSystem _sys = GameSystem.GetInstance().GetEndlessDefenceSystem();
        // Assignment replaces any handler already set on the system rather than adding to it.
        _sys.OnMsgHandle = OnHandleSystemMsg; ;
        // The screen is built from data the system already holds, so waveNum and cardInfo must be
        // stored there before this panel is constructed.
        OnHandleEndlessDefenceResult(_sys.waveNum, _sys.cardInfo);
    }

    private void RemoveDataListener()
    {
        EndlessDefenceSystem _sys = GameSystem.GetInstance().GetEndlessDefenceSystem();
        _sys.OnMsgHandle = null;
    }

    private void OnHandleSystemMsg(Protocol msg)
    {
        switch (msg.MessageId())
        {
            case 9493:      //BRS_PVE_Response_Card
                     //PVE 翻牌/无尽守卫战翻牌
                BRS_PVE_Response_Card sBrsPveResponseCard = (BRS_PVE_Response_Card)msg;
                OnHandleFlipCard(sBrsPveResponseCard);
                break;
            // Carries the items for the cards still closed; it is requested from OnClickReturn
            // when flips remain.
            case 9497:
                SurplusCardResponse info = (SurplusCardResponse)msg;
                OnHandleSurplusCard(info.itemList);
                break;
            default:
                break;
        }
    }
    private void OnHandleEndlessDefenceResult(int wave, FlipCards cardInfo)
    {

        mWaveNumLb.Text = wave.ToString();
        CreateCard(cardInfo.itemList);

        // Starts the animation chain; Update picks up STATE_WAIT on the next frame.
        BeginWait();

        mBaseCardsNum = (int)cardInfo.freeFilpNum;
        // Example: freeFilpNum 3 and vipFilpNum 2 give mFlipCardsNum 5, shown as 3 and +2.
        mFlipCardsNum = mBaseCardsNum + (int)cardInfo.vipFilpNum;
        SetFlipCardsNum(mFlipCardsNum);

        this.mFirstPrice = cardInfo.firstPrice;
        SetFlipPrice(cardInfo.firstPrice);
    }

    private void OnHandleFlipCard(BRS_PVE_Response_Card info)
    {
        // The pending card is taken and cleared before Success is checked, so a failed reply also
        // frees the panel for another click while that card stays closed.
        MFUICardNode card = mCurrentCard;
        mCurrentCard = null;
        if (info.Success)
        {
            // Clamped so a reply arriving with no flips left cannot make the count negative.
            if (this.mFlipCardsNum > 0)
            {
                this.mFlipCardsNum--;
            }
            SetFlipCardsNum(this.mFlipCardsNum);

            ItemBase itemBase = ItemManager.getInstance.getItem(info.ItemId);
            itemBase.setItemNum(info.ItemNum);
            if (card != null)
            {
                SetFontSideContent(card.GetFontSide(), itemBase);
                card.Open(null);
            }

            // The reply supplies the cost of the next flip; a value of 0 or less hides every price
            // tag.
            SetFlipPrice(info.NextPrice);
        }
    }

    private void OnHandleSurplusCard(List<ItemInfo> itemList)
    {
        // index counts closed cards only, so the n-th closed card gets itemList[n]; surplus list
        // entries are dropped and extra closed cards keep their old front. With cards 1 and 4 open
        // among 0..5, cards 0, 2, 3 and 5 get entries 0, 1, 2 and 3.
        int index = 0;
        for (int i = 0; i < this.mCardList.Count; ++i)
        {
            if (!mCardList[i].IsOpen())
            {
                if ((index) < itemList.Count)
                {
                    ItemBase itemBase = ItemManager.getInstance.getItem(itemList[index].itemId);
                    itemBase.setItemNum(itemList[index].itemNum);
                    SetFontSideContent(mCardList[i].GetFontSide(), itemBase);
                }
                index++;
            }
        }
        // Only the labels are zeroed here.
        SetFlipCardsNum(0);
        this.AutoFlopFreeCard(itemList.Count);
    }

    private void SetFlipCardsNum(int num)
    {
        // With mBaseCardsNum 3: num 5 shows "3" and "+2", num 2 shows "2" and "+0", and a negative
        // num shows "0" and "+0".
        if (num <= 0)
        {
            num = 0;
        }
        if (num > mBaseCardsNum)
        {
            this.mFreeNumLb.Text = "" + this.mBaseCardsNum;
            this.mVipNumLb.Text = "+" + (num - mBaseCardsNum);
        }else
        {
            this.mFreeNumLb.Text = "" + num;
            this.mVipNumLb.Text = "+0" ;
        }
    }
    private void AutoFlopFreeCard(int num)
    {
        // The leave is queued only once num cards have been opened, so with fewer closed cards
        // than num the flag stays set. With num 0 the first closed card still opens before the
        // count check ends the loop.
        this.mIsInRuffle = true;
        int flipNum = num;
        int cardListSize = mCardList.Count;
        int index = 0;
        for (int i = 0; i < cardListSize; ++i)
        {
            if (!mCardList[i].IsOpen())
            {
                mCardList[i].Open(null);
                ++index;
                if (index >= flipNum)
                {
                    AutoFlopCardEnd();
                    break;
                }
            }
        }
    }

    private void AutoFlopCardEnd()
    {
        // The delay keeps the opened cards on screen for WAIT_TIME before the panel closes and the
        // battle is left.
        DelayAction action = new DelayAction();
        action.Duration = WAIT_TIME;
        action.ActionFinishCallBack = AutoFlopCallBack;
        mRoot.AddAction(action);
    }

    private void AutoFlopCallBack(IActionCompment node)
    {
        this.mIsInRuffle = false;
        LeaveBattle ();
    }

    private void OnClickReturn(DisplayNode sender)
    {
        if (this.mIsInRuffle)
        {
            return;
        }
        // Unused flips are settled by asking for the remaining cards; the panel then closes
        // through the automatic flip path.
        if (this.mFlipCardsNum > 0)
        {
            GameSystem.GetGameSystem<BattleResultSystem>().RequestSurplusCard(false);
        }
        else
        {
            LeaveBattle();
        }
    }

    private void LeaveBattle()
    {
        CloseSelf();
        GameSystem.GetInstance().GetBattleSystem().RequestBattleLeave();
    }

    private void BeginWait()
    {
        mState = STATE_WAIT;
        mIsInRuffle = true;
    }

    private void CreateCard(List<ItemInfo> itemList)
    {
        int num = itemList.Count;
        for (int i = 0; i < num; ++i)
        {
            ItemBase itemBase = ItemManager.getInstance.getItem(itemList[i].itemId);
            itemBase.setItemNum(itemList[i].itemNum);

            // Each card gets its own template copies; the front is filled now, and the price tag
            // on the back stays hidden until SetFlipPrice.
            UECanvas fCanvas = mCardFontSide.Clone() as UECanvas;
            SetFontSideContent(fCanvas, itemBase);
            UECanvas bCanvas = mCardBackSide.Clone() as UECanvas;

            UECanvas priceCvs = bCanvas.GetUI("Cvs_jiage") as UECanvas;
            priceCvs.Visible = false;

            MFUICardNode card = new MFUICardNode();
            card.SetSide(fCanvas, bCanvas);
            card.OnTouchClick = OnCardItemClick;

            // The two lists grow in step, so price tag i belongs to card i.
            mPriceCvsList.Add(priceCvs);
            mCardList.Add(card);
            mRoot.AddChild(card);

        }

        SetCardPosition(mCardList);
    }

    private void SetFlipPrice(int price)
    {
        if (price > 0)
        {
            int listSize = mPriceCvsList.Count;
            for (int i = 0; i < listSize; ++i)
            {
                mPriceCvsList[i].Visible = true;
                UELabel numLb = mPriceCvsList[i].GetUI("jiage") as UELabel;
                numLb.Text = price.ToString();
            }
        }
        else
        {
            int listSize = mPriceCvsList.Count;
            for (int i = 0; i < listSize; ++i)
            {
                mPriceCvsList[i].Visible = false;
            }
        }
    }

    private void SetFontSideContent(DisplayNode node, ItemBase baseInfo)
    {
        UECanvas itemFont = (node as UECanvas).GetUI("cvs_item") as UECanvas;
        // Clearing first lets the same front be refilled, as the flip and surplus handlers do once
        // the server names the real item.
        itemFont.RemoveAllChildren(true);
        itemFont.PopUp = true;
        MFItem mfItem = new MFItem(baseInfo);
        itemFont.AddChild(mfItem);
        mfItem.OnTouchClick = OnItemClick;
        UELabel itemNameLb = (node as UECanvas).GetUI("item_name") as UELabel;
        itemNameLb.SetTextColor(TextConstant.GetColorByItemLv((byte)baseInfo.getItemColor()));

        // Only gems show a count: a gem with count 3 shows its name followed by X3.
        if (baseInfo.getItemType() == (int)ItemBase.ItemType.GEM)
        {
            itemNameLb.Text = baseInfo.getItemNameLang() + "X" + baseInfo.getItemNum();
        }else
        {
            itemNameLb.Text = baseInfo.getItemNameLang();
        }
    }

    //X间距56, Y间距20
    private void SetCardPosition(List<MFUICardNode> list)
    {
        int listSize = list.Count;
        float rootX = this.mCardFontSide.X;
        float rootY = this.mCardFontSide.Y;
        float w = this.mCardFontSide.Width;
        float h = this.mCardFontSide.Height;
        for (int i = 0; i < listSize; ++i)
        {
            // Five cards per row. Card 7 sits in column 7 % 5 = 2 and row 7 / 5 = 1; with width
            // 100 its X is 2 * 156 + rootX = 312 + rootX, and its Y is h + 20 + rootY.
            list[i].X = (i % 5) * (w + SPECX) + rootX;
            list[i].Y = (i / 5) * (h + SPECY) + rootY;
        }
    }

    #endregion

    #region Interactive
    private void OnItemClick(DisplayNode sender)
    {
        MFItem item = sender as MFItem;
        ItemBase itemBase = item.GetItemInfo();

        MFItemOP.ShowItemInfoBox(itemBase, mRoot, null, false);
    }
    private void OnCardItemClick(DisplayNode sender)
    {
        // Only one request at a time: a card awaiting its reply, or any running animation, blocks
        // another flip.
        if (this.mIsInRuffle || this.mCurrentCard != null)
        {
            return;
        }
        MFUICardNode card = sender as MFUICardNode;
        if (card.IsOpen())
        {
            return;
        }
        CardFlip(card);
    }
    
    private void CardFlip(MFUICardNode node)
    {
        // The reply names no card, so the clicked card is kept until OnHandleFlipCard.
        this.mCurrentCard = node;
        GameSystem.GetGameSystem<BattleResultSystem>().RequestFlipCard();
    }
    #endregion
    #region Animation

    private void WaitTime(float duration)
    {
        mState = STATE_IN_WAIT;
        DelayAction action = new DelayAction();
        action.Duration = WAIT_TIME;
        action.ActionFinishCallBack = WaitTimeCallBack;
        mRoot.AddAction(action);

    }
    private void WaitTimeCallBack(CommonUI.Action.IActionCompment node)
    {
        CloseAllCard();
    }

    private void CloseAllCard()
    {
        mState = STATE_CLOSECARD;
        int listSize = mCardList.Count;
        for (int i = 0; i < listSize; ++i)
        {
            // Only the last card's close gets a callback, which advances the state for the whole
            // list. With an empty list none is registered and the state stays at
            // STATE_IN_CLOSECARD.
            if (i == listSize - 1)
            {
                mCardList[i].Close(CloseAllCardCallBack);
            }
            else
            {
                mCardList[i].Close(null);
            }
        }

        // Parks the machine until CloseAllCardCallBack sets STATE_CONTRACTCARD.
        mState = STATE_IN_CLOSECARD;
    }
    private void CloseAllCardCallBack(MFUICardNode node)
    {
        if (this.mInUninit)
        {
            return;
        }

        mState = STATE_CONTRACTCARD;
    }
    private void OpenAllCard()
    {
        int listSize = mCardList.Count;
        for (int i = 0; i < listSize; ++i)
        {
            mCardList[i].Open(null);
        }
    }
    
    private void MoveCardToCenter()
    {
        // The state is advanced before the mInUninit check, so a disposed panel does not re-enter
        // this step.
        mState = STATE_IN_CONTRACTCARD;
        if (this.mInUninit)
        {
            return;
        }
        
        // Every card moves to the same centred point and stacks there. Example: root width 1280
        // and card width 200 give an X of 540.
        float tmpx = (this.mRoot.Width - this.mCardFontSide.Width) * 0.5f;
        float tmpy = (this.mRoot.Height - this.mCardFontSide.Height) * 0.5f;
        int listSize = this.mCardList.Count;
        for (int i = 0; i < listSize; ++i)
        {
            MoveAction action = new MoveAction();
            action.TargetX = tmpx; 
            action.TargetY = tmpy;
            action.Duration = CONTRACT_TIME;
            action.TransitionsType = 2;
            if (i == (listSize - 1))
            {
               action.ActionFinishCallBack = MoveCardToCenterComplete;
            }
            this.mCardList[i].AddAction(action);
        }
    }

    private void MoveCardToCenterComplete(IActionCompment node)
    {
        mState = STATE_EXPENDCARD;
    }
    
    private void ExpendCard()
    {
        mState = STATE_IN_EXPENDCARD;
        if (this.mInUninit)
        {
            return;
        }
        int listSize = this.mCardList.Count;
        float rootX = this.mCardFontSide.X;
        float rootY = this.mCardFontSide.Y ;
        float w = mCardFontSide.Width;
        float h = mCardFontSide.Height;
        for (int i = 0; i < listSize; ++i)
        {
            // These targets are the same grid cells SetCardPosition computes, so the stack spreads
            // back to each card's original place.
            float tmpx = (i % 5) * (w + SPECX) + rootX;
            float tmpy = (i / 5) * (h + SPECY) + rootY;
            MoveAction action = new MoveAction();
            action.TargetY = tmpy;
            action.TargetX = tmpx;
            action.Duration = EXPEND_TIME;
            action.TransitionsType = 2; 
            if (i == (listSize - 1))
            {
                action.ActionFinishCallBack = ExpendCardComplete;
            }
            this.mCardList[i].AddAction(action);
        }
    }
    private void ExpendCardComplete(IActionCompment node)
    {
        // End of the chain: card clicks and the return button work again.
        mState = STATE_COMPLETE;
        this.mIsInRuffle = false;
    }
    protected override void Update (float delatTime)
	{
        if (this.mInUninit)
        {
            return;
        }

        // Only the four trigger states act; the STATE_IN_ values, STATE_COMPLETE and -1 fall to
        // the default branch and idle.
        switch (mState)
        {
            case STATE_WAIT:
                WaitTime(WAIT_TIME);
                break;
            case STATE_CLOSECARD:
                CloseAllCard();
                break;
            case STATE_CONTRACTCARD:
                MoveCardToCenter();
                break;
            case STATE_EXPENDCARD:
                ExpendCard();
                break;
            default:
                break;
                
        }
    }
    #endregion
}

/*
 * The soul summon page. The first entry of ItemManager's soulSummonMap sets up the diamond summon
 * button, and up to five following entries become SummonSlot objects bound to the "zhanhunshi1" to
 * "zhanhunshi5" nodes. RefreshSummonSpirit picks the current summoner from the fighting-spirit
 * system, lights its slot and colours both price labels by affordability. The coin, diamond and
 * one-key buttons each set uiBase.summonType before sending their request to the fighting-spirit
 * system.
 */
using System.Collections.Generic;
using System.Linq;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;
using CommonLang;
using Talnenia.Net;
using Game.Guild.Overview;
using Assets.Scripts.Game.Soul;
using Assets.Scripts.Game.Soul.Entity;

public class UISoulSummonPage : UICompment, IRefreshData
{
    private UERoot mRoot;
    private UETextButton mBtnCoinSummon;
    private UETextButton mBtnOneKeySummon;
    private UETextButton mBtnDiamondSummon;

    /// <summary>
    /// Stays 0 until RefreshSummonSpirit finds a matching slot; the coin summon sends this id.
    /// </summary>
    private int mCurrentSummonId;

    private SoulSummonCsv mDiamondSummonCsv;
    private int mDiamondId;
    private UELabel mLabelGoldSummonPrice;
    private UELabel mLabelDiamondSummonPrice;

    private UECanvas mCvsContainer;

    /// <summary>
    /// Caps how many map entries become slots.
    /// </summary>
    private int Summon_Count = 5;
    private MFUISoulPanel uiBase;

    public HashMap<int, SummonSlot> summonList;

    public UISoulSummonPage(MFUISoulPanel uiBase) : base(null)
    {
        this.uiBase = uiBase;
        mRoot = (UERoot) UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanhun/ZhaoHuan.gui.xml");
        AddChild(mRoot);
        FindCompment();
    }

    protected void FindCompment()
    {
        //召唤按钮
        mBtnCoinSummon = mRoot.GetUI("ZZX_ZBZH") as UETextButton;
        mBtnCoinSummon.OnTouchClick = OnBtnGoldSummonClick;

        mBtnOneKeySummon = mRoot.GetUI("ZZX_YJZH") as UETextButton;
        mBtnOneKeySummon.OnTouchClick = OnBtn_yijianzhaohuanClick;

        mBtnDiamondSummon = mRoot.GetUI("ZZX_ZSZH") as UETextButton;
        mBtnDiamondSummon.OnTouchClick = OnBtn_DiamondSummonClick;
        mLabelGoldSummonPrice = mRoot.GetUI("ZZX_Lab1") as UELabel;
        mLabelDiamondSummonPrice = mRoot.GetUI("ZZX_Lab2") as UELabel;


        mCvsContainer = mRoot.GetUI("ZZS") as UECanvas;

        summonList = new HashMap<int, SummonSlot>();

        // Removing the diamond entry changes only this copy, not ItemManager's map; First() throws
        // on an empty map.
        Dictionary<int, SoulSummonCsv> dic = new Dictionary<int, SoulSummonCsv>(ItemManager.getInstance.soulSummonMap);

        int key = dic.Keys.First();

        mDiamondSummonCsv = dic[key];

        dic.Remove(key);

        byte i = 0;
        // i counts every entry, but only the first Summon_Count entries get slots. A map of seven
        // entries gives one diamond entry and five slots, and the last entry is skipped.
        foreach (KeyValuePair<int, SoulSummonCsv> item in dic)
        {
            if (i < Summon_Count)
            {
                SummonSlot slot = new SummonSlot(uiBase,
                    mRoot.GetUI("zhanhunshi" + (i + 1)), item.Value);
                summonList.Add(item.Key, slot);
            }
            i++;
        }
        SetDiamondPrice();
    }

    void SetSummonPrice(SummonSlot slot)
    {
        // OnBtnGoldSummonClick later parses this label text back as the coin amount.
        mLabelGoldSummonPrice.Text = slot.price;
        int coinHave = RoleDataManager.getInstance().getItemCount(slot.priceId);
        int diamondHave = 0;
        // The balance for the diamond price counts only diamonds when the cost currency is
        // diamond, and otherwise counts diamonds plus bound diamonds.
        if (mDiamondId == (int)ItemBase.CurrencyCode.DIAMOND)
        {
            diamondHave = RoleDataManager.getInstance().getItemCount(mDiamondId);
        }
        else
        {
            diamondHave = RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.DIAMOND) +
                          RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.BINDDIAMOND);
        }

        // The price string must parse as an integer; a price of "100" with 80 held picks the
        // not-enough colour.
        if (int.Parse(slot.price) <= coinHave) //够花
        {
            mLabelGoldSummonPrice.SetTextColor(0xf2e5cbff);
        }
        else //不够
        {
            mLabelGoldSummonPrice.SetTextColor(0xcb0000ff);
        }
        // UserTag holds the diamond price parsed in SetDiamondPrice.
        if (mLabelDiamondSummonPrice.UserTag <= diamondHave)
        {
            mLabelDiamondSummonPrice.SetTextColor(0xf2e5cbff);
        }
        else
        {
            mLabelDiamondSummonPrice.SetTextColor(0xcb0000ff);
        }
    }

    void SetDiamondPrice()
    {
        if (mDiamondSummonCsv != null)
        {
            // The cost has the form "currencyId,amount"; a cost whose second field is 50 shows 50
            // and stores 50 in UserTag for the affordability check.
            string[] array = mDiamondSummonCsv.soulSummonCost.Split(',');
            mDiamondId = int.Parse(array[0]);
            mLabelDiamondSummonPrice.Text = array[1];
            mLabelDiamondSummonPrice.UserTag = int.Parse(array[1]);
        }
    }

    public void RefreshSummonSpirit()
    {
        FightingSpiritSystem fightSys = GameSystem.GetInstance().GetFightingSpiritSystem();
        int summonerId = fightSys.GetCurSummonerId();
        // An id with no slot leaves the current selection and highlight unchanged.
        if (summonList.ContainsKey(summonerId))
        {
            mCurrentSummonId = summonerId;
            SetOnLight(summonerId);
        }
    }

    public SummonSlot GetSummonSlot(int summonerId)
    {
        if (summonList.ContainsKey(summonerId))
        {
            return summonList[summonerId];
        }
        return null;
    }

    public void OnBtnGoldSummonClick(DisplayNode sender)
    {
        Dictionary<int, int> itemDict = new Dictionary<int, int>();
        // The coin amount is read back from the label text that SetSummonPrice set.
        itemDict.Add((int)ItemBase.CurrencyCode.COIN, int.Parse(mLabelGoldSummonPrice.Text));
        // The callback sets the summon type, then requests a summon with the current summoner id.
        RoleDataManager.getInstance().checkStuffIsEnough(itemDict, delegate
        {
           uiBase.summonType = FightingSpiritSystem.SummonType.CoinSummon;
            GameSystem.GetInstance().GetFightingSpiritSystem().requestSummon(mCurrentSummonId);
        });
    }

    public void OnBtn_yijianzhaohuanClick(DisplayNode sender)
    {
        Message msg = new Message();
        msg.id = 60300034;
        // OnBtnConfirm is called from the prompt.
        HerosPrompt.Prompt(msg, OnBtnConfirm);
    }

    void OnBtnConfirm(DisplayNode sender)
    {
        uiBase.summonType = FightingSpiritSystem.SummonType.OneKeySummon;
        GameSystem.GetInstance().GetFightingSpiritSystem().requestOneKeySummon();
    }

    public void OnBtn_DiamondSummonClick(DisplayNode sender)
    {
        uiBase.summonType = FightingSpiritSystem.SummonType.DiamondSummon;
        if (mDiamondSummonCsv != null)
        {
            GameSystem.GetInstance().GetFightingSpiritSystem().requestSummon(mDiamondSummonCsv.soulSummonId);
        }
    }

    public void playEffect(OneKeySummonResponse.SummonInfo info)
    {
      uiBase.continueSimulateSummon(info);
    }


    void onAnimateFinish(UIImageBox sender)
    {
        sender.Visible = false;
        // The summon info arrives in the image box's UserData.
        OneKeySummonResponse.SummonInfo info = sender.UserData as OneKeySummonResponse.SummonInfo;

        uiBase.continueSimulateSummon(info);
    }

    public Point2D GetDiamondSummonPoint()
    {
        return mBtnDiamondSummon.GetGlobalPoint();
    }

    void SetOnLight(int summonerId)
    {
        // Only the matching slot is enabled, priced and moved into the container; every other slot
        // is disabled.
        foreach (KeyValuePair<int, SummonSlot> item in summonList)
        {
            if (item.Key == summonerId)
            {
                item.Value.SetEnable(true);
                SetSummonPrice(item.Value);
                mCvsContainer.AddChild(item.Value.mRoot);
            }
            else
            {
                item.Value.SetEnable(false);
            }
        }
    }

    public void RequestData(byte flag = 0)
    {
        
    }

    public override void Dispose()
    {
        // Only references are dropped before the base disposal runs.
        mRoot = null;
        uiBase = null;
        base.Dispose();
    }
}

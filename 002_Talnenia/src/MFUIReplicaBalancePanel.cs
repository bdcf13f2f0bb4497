/*
 * Shows the end-of-dungeon result screen. It builds its layout from a GUI file, marks a win or a
 * loss, and fills four reward counters, the reward item slots and one card per team member.
 * InitData takes the server's balance response and writes everything in one pass. Counters under
 * 200 are set at once; larger ones are left for TimeTick, which Update calls every frame once
 * mStart is set. SetBeatNum moves each large counter's shown value toward its total and keeps
 * progress in the mLast fields, and item icons made here open an info box through OnClickItem.
 */
using CommonUI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Gemo;

public class MFUIReplicaBalancePanel : MaskScreenUI
{
    /// <summary>
    /// Picks which stored shown value and which label SetBeatNum updates.
    /// </summary>
    enum NUM_TYPE
    {
        EXP,
        GOLD,
        MOUNT,
        FRAGMENT,
    }
    UERoot mRoot = null;
    /// <summary>
    /// Totals from the balance response; each one of 200 or more is counted up to rather than shown
    /// directly.
    /// </summary>
    int mExp = 0;
    int mGold = 0;
    int mMount = 0;
    int mFragment = 0;

    /// <summary>
    /// Values currently on screen for the counted-up totals, starting at 0 and raised each frame by
    /// SetBeatNum.
    /// </summary>
    int mLastExp = 0;
    int mLastGold = 0;
    int mLastMount = 0;
    int mLastFragment = 0;

    /// <summary>
    /// Stays false until InitData has stored the totals, so TimeTick does nothing before data
    /// arrives.
    /// </summary>
    bool mStart = false;

    public MFUIReplicaBalancePanel()
    {
        this.TouchStopHere = false;
        LoadFile();
    }

    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhandou/zuduifuben_jiesuan.gui.xml") as UERoot;
        // The panel's bounds are copied from the loaded root so it is sized to the layout.
        this.Bounds = new Rectangle2D(mRoot.Bounds);
        this.AddChild(mRoot);
        Init();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_ReplicaBalancePanel;
    }

    public override void Init()
    {
        // The back button closes the panel and asks the PVP system to return, see OnClickReturn.
        mRoot.GetUI("Btn_back").OnTouchClick = OnClickReturn;

        TeamReplicaSystem tl = GameSystem.GetGameSystem<TeamReplicaSystem>();
    }

    void InitData(Talnenia.Net.TeamReplicaBalanceResponse res)
    {
        mExp = res.exp;
        mGold = res.gold;
        mMount = res.mount;
        mFragment = res.fragment;

        // Small totals are written straight to their labels: exp 150 shows 150 at once, while exp
        // 900 is left for TimeTick to count up from 0.
        if (mExp < 200)
        {
            ShowExpNum(mExp);
        }

        if (mGold < 200)
        {
            ShowGoldNum(mGold);
        }

        if (mMount < 200)
        {
            ShowMountPointNum(mMount);
        }

        if (mFragment < 200)
        {
            ShowFragmentNum(mFragment);
        }

        // Set after the totals are stored so the next Update starts counting the large ones.
        mStart = true;

        IsVictory(res.result);

        RewardItem(res.itemList);
        TeamInfoList(res.teamList);
    }

    public override void UnInit()
    {
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    protected override void Update(float delatTime)
    {
        TimeTick();
    }

    void TimeTick()
    {
        if (mStart)
        {
            // The same 200 threshold as InitData decides which counters animate, so each counter
            // is driven by exactly one of the two paths.
            if (mExp >= 200)
            {
                SetBeatNum(mLastExp, mExp, NUM_TYPE.EXP);
            }

            if (mGold >= 200)
            {
                SetBeatNum(mLastGold, mGold, NUM_TYPE.GOLD);
            }

            if (mMount >= 200)
            {
                SetBeatNum(mLastMount, mMount, NUM_TYPE.MOUNT);
            }

            if (mFragment >= 200)
            {
                SetBeatNum(mLastFragment, mFragment, NUM_TYPE.FRAGMENT);
            }
        }
    }

    /// <summary>
    /// Adds beatNum / 1.5 per second of real time each call, rounded up, so a count-up lasts about
    /// 1.5 seconds. With 60 fps and a total of 900 the step is 900 / 90 = 10. Once the shown value
    /// reaches or passes the total, it snaps to the exact total.
    /// </summary>
    void SetBeatNum(int lastNum, int beatNum, NUM_TYPE type)
    {
        if (lastNum < beatNum)
        {
            // Rounded up, so the step stays at 1 or more at any frame rate.
            lastNum += UnityEngine.Mathf.CeilToInt(beatNum / 1.5f * UnityEngine.Time.unscaledDeltaTime);
        }
        else
        {
            // Example of the last frames with total 900 and step 10: shown 895 becomes 905 and is
            // displayed for one frame, then the next call lands here and shows 900; every later
            // call keeps rewriting 900.
            lastNum = beatNum;
        }
        // The new value is stored back into the matching mLast field, since lastNum is a parameter
        // copy and would otherwise be lost before the next frame.
        switch (type)
        {
            case NUM_TYPE.EXP:
                mLastExp = lastNum;
                ShowExpNum(lastNum);
                break;
            case NUM_TYPE.GOLD:
                mLastGold = lastNum;
                ShowGoldNum(lastNum);
                break;
            case NUM_TYPE.MOUNT:
                mLastMount = lastNum;
                ShowMountPointNum(lastNum);
                break;
            case NUM_TYPE.FRAGMENT:
                mLastFragment = lastNum;
                ShowFragmentNum(lastNum);
                break;
        }
    }

    void IsVictory(byte isWin)
    {
        // Only 1 counts as a win and also reveals the reward and MVP reward areas; any other byte
        // shows the loss image alone.
        if (isWin == 1)
        {
            mRoot.GetUI("Img_win").Visible = true;
            mRoot.GetUI("Cas_jiangli").Visible = true;
            mRoot.GetUI("MVPjiangli").Visible = true;
        }
        else
        {
            mRoot.GetUI("Img_lose").Visible = true;
        }
    }

    /// <summary>
    /// The four counters map to labels Txt_num1 to Txt_num4 in the order exp, gold, mount,
    /// fragment.
    /// </summary>
    void ShowExpNum(int num)
    {
        ((UELabel)mRoot.GetUI("Txt_num1")).Text = num.ToString();
    }

    void ShowGoldNum(int num)
    {
        ((UELabel)mRoot.GetUI("Txt_num2")).Text = num.ToString();
    }

    void ShowMountPointNum(int num)
    {
        ((UELabel)mRoot.GetUI("Txt_num3")).Text = num.ToString();
    }

    void ShowFragmentNum(int num)
    {
        ((UELabel)mRoot.GetUI("Txt_num4")).Text = num.ToString();
    }

    void RewardItem(System.Collections.Generic.List<GoodProp> list)
    {
        // Item i goes to the slot canvas named daoju plus i+1; when the layout has no such slot
        // the cast gives null and that item is skipped.
        for (int i = 0; i < list.Count; i++)
        {
            UECanvas cnv = mRoot.GetUI("daoju" + (i + 1)) as UECanvas;
            if (cnv != null)
            {
                UECanvas itemCanvas = cnv.GetUI("Icon_daoju") as UECanvas;
                // Clearing first leaves only the new icon in the slot.
                itemCanvas.RemoveAllChildren(true);
                MFItemNew itemNode = new MFItemNew(list[i].GetItemBaseByType());
                GoodItemBase gib = list[i].GetItemBaseByType();
                itemCanvas.AddChild(itemNode);
                UELabel label = cnv.GetUI("daojushuliang") as UELabel;
                ((CommonUI.UI.UILabel)label).SetTextColor(TextConstant.GetColorByItemLv(list[i].GetItemBaseByType().qLvl));

                // Items of ptype 6 are shown as currency, as the currency name followed by x500
                // for a denomination of 500, and get no click handler; if the cast to GCoinItem
                // fails, the label text is left as it was.
                if (gib.ptype == 6)
                {
                    GCoinItem economicItem = gib as GCoinItem;
                    if (economicItem != null)
                    {
                        string coin = TextConstant.GetEconmicNameByType(gib.ctype);
                        coin += "x" + economicItem.denomination;
                        ((CommonUI.UI.UILabel)label).Text = coin;
                    }
                }
                else
                {
                    // Other items open their info box when tapped and show the item name.
                    itemNode.OnTouchClick = OnClickItem;
                    ((CommonUI.UI.UILabel)label).Text = gib.name;
                }            
            } 
        }
    }

    void TeamInfoList(System.Collections.Generic.List<Talnenia.Net.ReplicaTeamInfo> teamList)
    {
        // Player i fills the canvas CVS_wanjia plus i+1; members beyond the layout's slots are
        // skipped.
        for (int i = 0; i < teamList.Count; i++)
        {
            UECanvas cnv = mRoot.GetUI("CVS_wanjia" + (i + 1)) as UECanvas;
            if (cnv != null)
            {
                SetTeamInfo(cnv, teamList[i]);
            }  
        }
    }

    void SetTeamInfo(UECanvas canvas, Talnenia.Net.ReplicaTeamInfo info)
    {
        // Only a flag of 1 shows this player's mvp1 marker; the labels come straight from the team
        // info fields.
        if (info.isMVP == 1)
        {
            canvas.GetUI("mvp1").Visible = true;
        }
        UELabel Name = canvas.GetUI("Txt_name") as UELabel;
        Name.Text = info.name;
        UELabel lv = canvas.GetUI("Txt_level") as UELabel;
        lv.Text = info.lv.ToString();
        UELabel jishaxiaobing = canvas.GetUI("Txt_xiaobing") as UELabel;
        jishaxiaobing.Text = info.getHit.ToString();
        UELabel jisha = canvas.GetUI("Txt_jisha") as UELabel;
        jisha.Text = info.exportHit.ToString();
        UELabel jiNum = canvas.GetUI("Txt_yeguai") as UELabel;
        jiNum.Text = info.bossNum.ToString();
        UELabel jianzhu = canvas.GetUI("Txt_jianzhu") as UELabel;
        jianzhu.Text = info.score.ToString();

        // Every member's list is written into the root-level Icon_mvp and mvp_name, so each call
        // replaces what the previous member wrote.
        MVPRewardItem(info.itemList);
    }

    void MVPRewardItem(System.Collections.Generic.List<GoodProp> itemList)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            UECanvas itemCanvas = mRoot.GetUI("Icon_mvp") as UECanvas;
            MFItemNew itemNode = new MFItemNew(itemList[i].GetItemBaseByType());
            GoodItemBase gib = itemList[i].GetItemBaseByType();
            // Each pass clears Icon_mvp before adding, so after the loop the slot holds the icon
            // and label of the last item in the list.
            itemCanvas.RemoveAllChildren(true);
            itemCanvas.AddChild(itemNode);
            UELabel label = mRoot.GetUI("mvp_name") as UELabel;
            ((CommonUI.UI.UILabel)label).SetTextColor(TextConstant.GetColorByItemLv(itemList[i].GetItemBaseByType().qLvl));

            if (gib.ptype == 6)
            {
                GCoinItem economicItem = gib as GCoinItem;
                if (economicItem != null)
                {
                    string coin = TextConstant.GetEconmicNameByType(gib.ctype);
                    coin += "x" + economicItem.denomination;
                    ((CommonUI.UI.UILabel)label).Text = coin;
                }
            }
            else
            {
                itemNode.OnTouchClick = OnClickItem;
                ((CommonUI.UI.UILabel)label).Text = gib.name;
            }
        }
    }

    void OnClickItem(DisplayNode sender)
    {
        // Senders are the MFItemNew nodes given this handler in RewardItem and MVPRewardItem; the
        // info box is placed on mRoot with no explicit point.
        MFItemNew itemNode = sender as MFItemNew;
        GoodItemBase gib = itemNode.GetItemBaseInfo();
        MFItemOP.ShowItemInfoBox(gib, mRoot, (Point2D)null);
    }

    void OnClickReturn(DisplayNode sender)
    {
        // The panel closes before the return request is sent.
        CloseSelf();
        PVPSystem pvpSys = GameSystem.GetGameSystem<PVPSystem>();
        pvpSys.PVPReturnRequest();
    }
}

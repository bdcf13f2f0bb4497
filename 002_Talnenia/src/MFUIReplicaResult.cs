/*
 * Shows the team-dungeon result screen and leaves the battle when the player taps back or a
 * ten-second countdown runs out. Init hides the win and lose canvases, wires both back buttons and
 * registers InitData as the TeamReplicaSystem balance-data callback. When the result arrives,
 * InitData either fills the win canvas (head slide-in, per-player rows, resources, item rewards,
 * MVP reward) or reveals the lose canvas and switches the countdown label. It then enables the
 * countdown, which Update drives through UpdateTipsTime and SetTimeNum.
 */
using UnityEngine;
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI.UI;
using CommonUI.Gemo;
using CommonUI.Editor.UI;
using CommonUI.Display;
using CommonUI.Action;


public class MFUIReplicaResult : MaskScreenUI
{
    CommonUI.Editor.UI.UERoot mRoot;
    /// <summary>
    /// Countdown label. InitData switches it to daojishi1 on a loss so the count appears on the
    /// visible canvas.
    /// </summary>
    UELabel mTimeLb = null;
    UECanvas mWinCvs = null;
    UECanvas mLoseCvs = null;
    /// <summary>
    /// Only InitData sets this, so the countdown does not run until result data has arrived.
    /// </summary>
    bool mBeginTips = false;
    float mTipsLastTime = 0.0f;
    /// <summary>
    /// Starting value of the countdown in seconds. It counts down to exactly zero, where the screen
    /// closes.
    /// </summary>
    int mTime = 10;
    float mUpdateInterval = 1.0f;

    public MFUIReplicaResult()
    {
        TouchStopHere = false;
        LoadFile();

    }
    void LoadFile()
    {
        mRoot = (CommonUI.Editor.UI.UERoot)CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/" + "zhandoujiesuan/" + "JS_zudui.gui.xml");
        this.Bounds = new CommonUI.Gemo.Rectangle2D(mRoot.Bounds);
        this.AddChild(mRoot);
        Init();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_ReplicaBalancePanel;
    }


    public override void Dispose()
    {
        mTimeLb = null;
        mWinCvs = null;
        mLoseCvs = null; 
        base.Dispose();
    }


    public override void Init()
    {
        mWinCvs = mRoot.GetUI("Cvs_pvpjiesuan") as UECanvas;
        mWinCvs.Visible = false;
        mLoseCvs = mRoot.GetUI("Cvs_lose") as UECanvas;
        mLoseCvs.Visible = false;
        mTimeLb = mRoot.GetUI("daojishi") as UELabel;
        mRoot.GetUI("Btn_back").OnTouchClick = OnClickReturn;
        mRoot.GetUI("Btn_back1").OnTouchClick = OnClickReturn;

        TeamReplicaSystem data = GameSystem.GetGameSystem<TeamReplicaSystem>();
        // This is a plain assignment, so this panel replaces any handler registered earlier on the
        // system.
        data.OnReplicaBalanceData = InitData;
    }

    void InitData(ReplicaResultResponse data)
    {
        // A result of 0 selects the win layout; any other value takes the lose branch.
        if (data.result == 0)
        {
            mWinCvs.Visible = true;
            HeadMove();
            SetPlayerInfo(data.playerList);
            SetResList(data.resList);
            SetItemList(data.itemList);
            SetMVPItemList(data.mvpItemList);
        }
        else
        {
            mLoseCvs.Visible = true;
            // The lose canvas has its own countdown label, so later ticks write there instead of
            // to daojishi.
            mTimeLb = mRoot.GetUI("daojishi1") as UELabel;
            UEImageBox img = mRoot.GetUI("Img_lose") as UEImageBox;
            img.PlayAnimate();
        }

        mBeginTips = true;
    }

    void HeadMove()
    {
        UEImageBox head = mRoot.GetUI("Head") as UEImageBox;

     

        byte prof = RoleDataManager.getInstance().characterInfo.prof;
        string headImg = "img_zs";
        // A prof of 1 picks img_man and every other value picks img_woman, so the starting img_zs
        // is always replaced.
        if (prof == 1)
        {
           headImg = "img_man";
        }
        else
        {
           headImg = "img_woman";
        }
       
        Image img = MFUICommon.CreateImage(headImg, "/dynamic/zhandou/", ".png");
        if (img != null)
        {
            head.SetImage(img);
        }

        // The head starts 500 units to the left and eases with an elastic bounce to (0, -220) over
        // 1.5 seconds.
        head.X = -500;
        MoveAction move = new MoveAction();
        move.TargetY = -220;
        move.TargetX = 0;
        move.Duration = 1.5f;
        move.TransitionsType = (int)CommonUI.Action.TransitionsType.ELASTIC_EASE_OUT;
        head.AddAction(move);
    }

    void SetPlayerInfo(List<ReplicaPlayerInfo> infoList)
    {
        for (int i = 0; i < infoList.Count; i++)
        {
            // Rows are named CVS_wanjia1, CVS_wanjia2 and so on. A player whose row does not exist
            // in the layout is skipped.
            UECanvas cvs = mRoot.GetUI("CVS_wanjia" + (i + 1)) as UECanvas;
            if (cvs != null)
            {
                cvs.Visible = true;
                UELabel nameLbl = cvs.GetUI("Txt_name") as UELabel;
                nameLbl.Text = infoList[i].name;
                nameLbl.SetTextColor(GetTextColor(infoList[i].id,infoList[i].online));

                UELabel lvLbl = cvs.GetUI("Txt_level") as UELabel;
                // A level of 0 or less leaves the label's layout text in place.
                if (infoList[i].lv > 0)
                {
                    lvLbl.Text = infoList[i].lv.ToString();
                }

                lvLbl.SetTextColor(GetTextColor(infoList[i].id, infoList[i].online));

                UELabel exportScLbl = cvs.GetUI("Txt_shuchu") as UELabel;
                exportScLbl.Text = infoList[i].exportScore.ToString();

                exportScLbl.SetTextColor(GetTextColor(infoList[i].id, infoList[i].online));

                UELabel orderScLbl = cvs.GetUI("Txt_miling") as UELabel;

                orderScLbl.Text = infoList[i].orderScore.ToString();

                orderScLbl.SetTextColor(GetTextColor(infoList[i].id, infoList[i].online));

                // The shown total is export score plus order score, for example 120 + 30 gives
                // 150.
                int score = infoList[i].exportScore + infoList[i].orderScore;

                UELabel socreLbl = cvs.GetUI("Txt_zongdefen") as UELabel;
                socreLbl.Text = score.ToString();
                socreLbl.SetTextColor(GetTextColor(infoList[i].id, infoList[i].online));

                UEImageBox mvpImg = cvs.GetUI("mvp1") as UEImageBox;

                // Only isMVP == 1 shows the badge. The code never hides it, so other rows keep the
                // layout's visibility.
                if (infoList[i].isMVP == 1)
                {
                    mvpImg.Visible = true;
                }
                
            }
        }
    }

    uint GetTextColor(long id,byte online)
    {
        // An online value of 2 takes priority over the own-role check, so that color applies even
        // to the local player. Otherwise the local player's role ID gets its own color and
        // everyone else is white.
        if (online == 2)
        {
            return 1852731135u;
        }

        if (id == RoleDataManager.getInstance().characterInfo.roleID)
        {
            return 549907199u;
        }

        return TextConstant.COLOR_WHITE;
    }

    void SetResList(List<ItemBaseNetData> resList)
    {
        for (int i = 0; i < resList.Count; i++)
        {
            ItemBase item = ItemManager.getInstance.getItem(resList[i]);

            // The icon and count slots are looked up separately, so a missing icon does not stop
            // the count from being filled, or the other way round.
            UEImageBox icon = mRoot.GetUI("Img_res" + (i + 1)) as UEImageBox;
            if (icon != null)
            {

                icon.Visible = true;
                Image img = MFUICommon.CreateImage(item.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
                if(img != null)
                {
                    icon.SetImage(img);
                }

            }

            UELabel numLbl = mRoot.GetUI("Txt_num" + (i + 1)) as UELabel;
            if (numLbl != null)
            {
                numLbl.Visible = true;
                numLbl.Text = item.getItemNum().ToString();
            }
        }

    }

    void SetItemList(List<ItemBaseNetData> itemList)
    {
        UECanvas itemArea = mRoot.GetUI("Cvs_pvpjiesuan") as UECanvas;
        UECanvas cvsItem = mRoot.GetUI("Icon_daoju") as UECanvas;
        // Icon_daoju serves only as a hidden template. Each reward becomes a cleared clone holding
        // a new MFItem.
        cvsItem.Visible = false;
        for (int i = 0; i < itemList.Count; i++)
        {
            UECanvas item = cvsItem.Clone() as UECanvas;
            item.Visible = true;
            item.RemoveAllChildren(true);
            ItemBase itemData = ItemManager.getInstance.getItem(itemList[i]);
            MFItem mfItem = new MFItem(itemData);
            item.AddChild(mfItem);
            // Clones step right by their own width. With a width of 80, the third item (i = 2)
            // sits 160 units right of the template.
            item.X = item.X + i * item.Width;
            itemArea.AddChild(item);
        }
    }



    void SetMVPItemList(List<ItemBaseNetData> itemList)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            UECanvas mvpItemCanvas = mRoot.GetUI("Icon_mvp") as UECanvas;
            UEImageBox mvpImg = mRoot.GetUI("Img_mvp") as UEImageBox;
            mvpImg.Visible = true;
            mvpItemCanvas.Visible = true;
            // Each pass clears the same canvas, so only the last MVP item in the list stays shown.
            mvpItemCanvas.RemoveAllChildren(true);
            ItemBase itemData = ItemManager.getInstance.getItem(itemList[i]);
            MFItem mfItem = new MFItem(itemData);

            mvpItemCanvas.AddChild(mfItem);
        }
    }

    void OnClickReturn(CommonUI.Node.DisplayNode sender)
    {
        // Closes this screen, then asks the battle system to leave the battle. The countdown
        // reuses this path with a null sender.
        CloseSelf();
        GameSystem.GetInstance().GetBattleSystem().RequestBattleLeave();
    }

    protected override void Update(float delatTime)
    {
        UpdateTipsTime();
    }

    void UpdateTipsTime()
    {
        if (mBeginTips == true)
        {
            float lastTime = Time.realtimeSinceStartup;
            // Fires at most once per Update call, when more than a second of real time has passed
            // since the last tick.
            if (lastTime > mTipsLastTime + mUpdateInterval)
            {
                mTime -= 1;

                SetTimeNum(mTime);
                mTipsLastTime = lastTime;
            }
        }
    }

    void SetTimeNum(int num)
    {
        mTimeLb.Text = num.ToString();

        // Starting from 10 and stepping down by one, the tenth tick reaches 0. That stops the
        // countdown and leaves the battle as if back were tapped.
        if (num == 0)
        {
            mBeginTips = false;
            OnClickReturn(null);
        }
    }
}

/*
 * Result screen for the activity battle. Init slides a player head image in from the left and
 * registers OnMurlocsResult with ActivitySystem. When results arrive, kill counts and drops are
 * filled in per monster id, the reward list is filled by position, and a countdown starts. Update
 * lowers the countdown once per second of real time. At zero it runs the back-button path, which
 * closes the screen and requests battle leave.
 */
using System;
using System.Collections.Generic;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;

public class MFUIMurlocsResult : MaskScreenUI
{
    private UERoot mRoot;

    private UELabel mTimeLb;

    private ActivitySystem mSystem;

    /// <summary>
    /// Seconds left before the screen leaves on its own. It is lowered by one per tick.
    /// </summary>
    private int mTime = 10;

    private bool mBeginTips = false;
    /// <summary>
    /// Starts at 0, so the first tick happens on the first Update after results arrive, once real
    /// time since startup passes 1 s.
    /// </summary>
    private float mTipsLastTime = 0f;
    private float mUpdateInterval = 1f;

    public MFUIMurlocsResult() 
    {
        LoadFile();
    }

    private void LoadFile() 
    {
        mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/zhandoujiesuan/JS_yuren.gui.xml");

        this.AddChild(mRoot);

        Init();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_MeleeBalancePanel;
    }

    public override void Dispose()
    {
        mTimeLb = null;
        base.Dispose();
    }

    public override void Init()
    {
        HeadMove();

        mTimeLb = ((UICompment)mRoot).GetUI("daojishi") as UELabel;

        mSystem = GameSystem.GetGameSystem<ActivitySystem>();
        mSystem.OnMurlocsResult = OnMurlocsResult;

        ((UICompment)mRoot).GetUI("Btn_back").OnTouchClick = OnClickReturn;

    }

    private void HeadMove() 
    {
        UEImageBox head = ((UICompment)mRoot).GetUI("Head") as UEImageBox;
        // Profession 1 selects the male image. Any other value selects the female image.
        byte prof = RoleDataManager.getInstance().characterInfo.prof;
        string name = "img_zs";
        if (prof == 1)
        {
            name = "img_man";
        }
        else 
        {
            name = "img_woman";
        }
        Image img = MFUICommon.CreateImage(name, "/dynamic/zhandou/", ".png");
        if (img != null) 
        {
            ((UICompment)head).SetImage(img);
        }
        // The head starts at X -500 and moves to (0, -220) over 1.5 s with BounceOut easing.
        head.X = -500;

        CommonUI.Action.MoveAction act = new CommonUI.Action.MoveAction();
        act.TargetY = -220;
        act.TargetX = 0;
        act.Duration = 1.5f;
        act.TransitionsType = (int)CommonUI.Action.TransitionsType.BounceOut;
        head.AddAction(act);
    }

    private void OnMurlocsResult(List<MurlocsInfo> infoList, List<ItemInfo> itemList) 
    {
        SetMurlocsData(infoList);
        SetItemInfo(itemList);

        mBeginTips = true;
    }

    private void SetMurlocsData(List<MurlocsInfo> infoList) 
    {
        for (int i = 0; i < infoList.Count; i++) 
        {
            // Canvases are matched by the entry's id, as "Cvs_"+id. An entry with no matching
            // canvas is skipped.
            UECanvas cvs = ((UICompment)mRoot).GetUI("Cvs_" + infoList[i].id) as UECanvas;
            if (cvs != null)
            {
                UELabel num = ((UICompment)cvs).GetUI("Txt_geshu") as UELabel;
                num.Text = "x" + infoList[i].deathNum;
                ItemBase item = ItemManager.getInstance.getItem(infoList[i].item.itemId);
                UEImageBox icon = ((UICompment)cvs).GetUI("Img_icon") as UEImageBox;
                icon.Visible = true;
                Image img = MFUICommon.CreateImage(item.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
                if (img != null)
                {
                    ((UICompment)icon).SetImage(img);
                }

                UELabel itemNum = ((UICompment)cvs).GetUI("Txt_num") as UELabel;
                itemNum.Text = infoList[i].item.itemNum.ToString();
            }
        }
    }


    private void SetItemInfo(List<ItemInfo> infoList) 
    {
        for (int i = 0; i < infoList.Count; i++) 
        {
            ItemBase item = ItemManager.getInstance.getItem(infoList[i].itemId);
            // The i-th reward goes to "Img_res(i+1)" and "Txt_num(i+1)", so the rewards fill the
            // slots in list order.
            UEImageBox icon = ((UICompment)mRoot).GetUI("Img_res" + (i + 1)) as UEImageBox;
            icon.Visible = true;
            Image img = MFUICommon.CreateImage(item.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
            if (img != null)
            {
                ((UICompment)icon).SetImage(img);
            }

            UELabel itemNum = ((UICompment)mRoot).GetUI("Txt_num" + (i + 1)) as UELabel;
            itemNum.Visible = true;
            itemNum.Text = infoList[i].itemNum.ToString();
        }
    }

    private void OnClickReturn(DisplayNode sender)
    {
        CloseSelf();
        GameSystem.GetInstance().GetBattleSystem().RequestBattleLeave();
    }

    #region = 时间更新 =
    protected override void Update(float delatTime)
    {
        UpdateTipsTime();
    }

    private void UpdateTipsTime()
    {
        if (mBeginTips)
        {
            float time = UnityEngine.Time.realtimeSinceStartup;
            // A tick fires when more than one interval has passed since the last tick. With the 1
            // s interval, a start of 10 reaches 0 after ten ticks.
            if (time > mTipsLastTime + mUpdateInterval)
            {
                mTime--;
                SetTimeNum(mTime);
                mTipsLastTime = time;
            }
        }
    }

    private void SetTimeNum(int num) 
    {
        mTimeLb.Text = num.ToString();
        
        // The countdown stops before OnClickReturn runs, so later Updates do not tick again. A
        // null sender is passed because the handler does not read it.
        if (num == 0) 
        {
            mBeginTips = false;
            OnClickReturn(null);
        }
    }
    #endregion = 时间更新 =

}

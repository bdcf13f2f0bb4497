/*
 * Shows the guild-instance result screen. Init wires the back button and hands OnGuildReplicResult
 * to GuildSystem. When the response arrives, that callback sets the win or lose banner and the
 * background strip. It then fills the top-three damage rows, the player's own rank and damage, the
 * battle time, either the boss's remaining HP or the MVP name, and the reward icons. After that it
 * starts a countdown that Update advances each real-time second. Reaching zero or pressing back
 * closes the screen and requests leaving the battle.
 */
using System.Collections.Generic;

using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using Talnenia.Net;
using CommonLang;
using CommonUI.Editor;


public class MFUIGuildReplicResult : MaskScreenUI
{
    UERoot mRoot = null;

    UELabel mTimeLb = null;

    bool mBeginTips = false;
    float mTipsLastTime = 0;
    int mTime = 10;//秒
    float mUpdateInterval = 1.0f;//秒

    public MFUIGuildReplicResult()
    {
        LoadFile();
    }

    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhandoujiesuan/JS_guildlevel2.gui.xml") as UERoot;
        AddChild(mRoot);
        mRoot.TouchPassHere = true;
        TouchPassHere = true;
        Init();
    }
    public override uint GetID()
    {
        return (uint)EUIID.UIID_GuildReplicResult;
    }
    public override void Dispose()
    {
        mTimeLb = null;
        base.Dispose();
    }

    public override void Init()
    {
        mTimeLb = mRoot.GetUI("daojishi") as UELabel;

        mRoot.GetUI("Btn_back").OnTouchClick = OnClickReturn;

        GuildSystem guildSys = GameSystem.GetGameSystem<GuildSystem>();
        // Plain assignment replaces any handler GuildSystem already held for this event instead of
        // adding to it.
        guildSys.OnRecvGuildReplicResult = OnGuildReplicResult;
    }

    void OnGuildReplicResult(GuildReplicResultResponse response)
    {
        mBeginTips = true;

        // ShowResult and ShowBgImg branch on resultType 0 versus anything else. The block below
        // branches on 1 versus anything else.
        ShowResult(response.resultType);
        ShowBgImg(response.resultType);

        ShowRankHurtList(response.mRoleHurt);
        ShowSelfHurt(response.selfRank,response.selfHurt);

        UELabel battleTimeLabel = mRoot.GetUI("Txt_time") as UELabel;

        battleTimeLabel.Text = CUtils.FormatTime(response.battleTime, "mm:ss");


        UELabel mvpIconLabel = mRoot.GetUI("Img_mvp") as UELabel;
        UELabel bossHpIconLabel = mRoot.GetUI("Img_hp") as UELabel;
        UELabel mvpName = mRoot.GetUI("Txt_mvpname") as UELabel;
        UELabel bossHp = mRoot.GetUI("Txt_hpnum") as UELabel;

        // This runs after ShowBgImg, so the icon visibility set here is what stays on screen. Type
        // 1 shows the boss's HP as a percent (35 gives "35%"), and other types show the MVP name.
        if (response.resultType == 1)
        {
            bossHp.Visible = true;
            mvpIconLabel.Visible = false;
            bossHpIconLabel.Visible = true;

            bossHp.Text = response.bossHp + "%";
        }
        else
        {
            mvpIconLabel.Visible = true;
            bossHpIconLabel.Visible = false;

            mvpName.Text = response.mvpName;
        }

        List<ItemBase> itemList = new List<ItemBase>();

        for (int i = 0; i < response.resultRewardItem.Count;i++ )
        {
            ItemBase item = ItemManager.getInstance.getItem(response.resultRewardItem[i]);
            itemList.Add(item);
        }

        RewardItemList(itemList);
    }

    void OnClickReturn(DisplayNode sender)
    {
        CloseSelf();
        GameSystem.GetInstance().GetBattleSystem().RequestBattleLeave();
    }

    void ShowRankHurtList(List<GuildResultHurt> hurtList)
    {
        UECanvas cvs = null;

        for (int i = 0; i < hurtList.Count; i++)
        {
            // List order fills the rows: entry 0 goes to Cvs_1st, 1 to Cvs_2nd and 2 to Cvs_3rd.
            switch(i)
            {
                case 0 :
                    cvs = mRoot.GetUI("Cvs_1st") as UECanvas;
                    break;
                case 1 :
                    cvs = mRoot.GetUI("Cvs_2nd") as UECanvas;
                    break;
                case 2 :
                    cvs = mRoot.GetUI("Cvs_3rd") as UECanvas;
                    break;
            }

            if (cvs != null)
            {
                UELabel nameLabel = cvs.GetUI("Txt_name") as UELabel;

                UELabel hurtLabel = cvs.GetUI("Txt_shanghai") as UELabel;

                nameLabel.Text = hurtList[i].roleName;

                hurtLabel.Text = hurtList[i].roleHurt.ToString();
            }
        }
    }

    void ShowSelfHurt(short rank,int hurt)
    {
        UECanvas cvs = mRoot.GetUI("Cvs_mine") as UECanvas;

        UELabel rankLb = cvs.GetUI("Txt_mine") as UELabel;
        rankLb.Text = rank.ToString();

        UELabel nameLb = cvs.GetUI("Txt_name") as UELabel;
        // The player's own name comes from local character data, not from the response.
        nameLb.Text = RoleDataManager.getInstance().characterInfo.name;

        UELabel hurtLb = cvs.GetUI("Txt_shanghai") as UELabel;
        hurtLb.Text = hurt.ToString();
    }


    void ShowResult(byte result)
    {
        UECanvas cvs_ret = mRoot.GetUI("Cvs_win") as UECanvas;
        cvs_ret.Visible = false;

        UECanvas cvs_ret2 = mRoot.GetUI("Cvs_lose") as UECanvas;
        cvs_ret2.Visible = false;

        // 0 shows the win canvas and plays its animation. Any other value shows the lose canvas.
        if (result == 0)
        {
            cvs_ret.Visible = true;
            UEImageBox imgbox = cvs_ret.GetUI("Img_win") as UEImageBox;
            imgbox.PlayAnimate(0, 1, null);
        }
        else
        {
            cvs_ret2.Visible = true;
            UEImageBox imgbox2 = cvs_ret2.GetUI("Img_lose") as UEImageBox;
            imgbox2.PlayAnimate(0, 1, null);
        }
    }

    void ShowBgImg(byte result)
    {
        UELabel mvpIconLabel = mRoot.GetUI("Img_mvp") as UELabel;
        UELabel bossHpIconLabel = mRoot.GetUI("Img_hp") as UELabel;

        string imgName_1 = "img_Red_1";
        string imgName_2 = "img_Red_2";

        if (result == 0)
        {
            imgName_1 = "img_Red_1";
            imgName_2 = "img_Red_2";
            mvpIconLabel.Visible = true;
            bossHpIconLabel.Visible = false;
        }
        else
        {
            imgName_1 = "img_blue_1";
            imgName_2 = "img_blue_2";
            mvpIconLabel.Visible = false;
            bossHpIconLabel.Visible = true;
        }

        // Img_didian1 to 4 take imgName_1 and Img_didian5 takes imgName_2. For result 0 that is
        // img_Red_1 four times, then img_Red_2. A missing slot or image is skipped.
        for(int i = 1 ;i <= 5 ;i++)
        {
            UEImageBox bgImg = mRoot.GetUI("Img_didian"+i) as UEImageBox;
           
            if (i == 5)
            {
                imgName_1 = imgName_2;
            }

            Image image = MFUICommon.CreateImage(imgName_1, "/dynamic/gonghui/", ".png");

            if (bgImg != null && image != null)
            {
                bgImg.SetImage(image);
            } 
        }

    }

    void RewardItemList(List<ItemBase> itemList)
    {
        for (int i = 0; i < itemList.Count;i++ )
        {
            // Slot names are 1-based, so item 0 goes to Icon_daoju1. Slots missing from the layout
            // are skipped.
            UECanvas itemIcn = mRoot.GetUI("Icon_daoju"+(i+1)) as UECanvas;

            if (itemIcn != null)
            {
                itemIcn.Visible = true;
                MFItem mf_ico = new MFItem(itemList[i]);
                mf_ico.OnTouchClick = OnClickItem;
                // Clearing first keeps a single icon per slot if the result is shown again.
                itemIcn.RemoveAllChildren(true);
                itemIcn.AddChild(mf_ico);
            }
        }
    }

    void OnClickItem(DisplayNode sender)
    {
        // Only MFItem instances get this handler, assigned in RewardItemList.
        MFItem item = sender as MFItem;
        MFItemOP.ShowItemInfoBox(item.GetItemInfo());
    }

    protected override void Update(float delatTime)
    {
        UpdateTipsTime();
    }
    void UpdateTipsTime()
    {
        if ( mBeginTips == true )
        {
            float timer = UnityEngine.Time.realtimeSinceStartup;
            // mTipsLastTime starts at 0, so the first tick comes on the first Update after the
            // result and shows 9. The number then drops by one each second, and the screen leaves
            // at 0.
            if (timer > mTipsLastTime + mUpdateInterval)
            {
                mTime--;
                SetTimeNum(mTime);
                mTipsLastTime = timer;
            }
        }
    }
    void SetTimeNum(int num)
    {
        mTimeLb.Text = num.ToString();
        if (num == 0)
        {
            mBeginTips = false;
            OnClickReturn(null);
        }
    }
}

/*
 * Shows the guild-instance ending screen with the damage dealt and the first reward item, then
 * counts down and leaves the battle. Init plays the intro animation, wires the back button and
 * hands OnGuildReplicDeath to GuildSystem. That callback fills in the labels and starts a
 * countdown, which Update advances once per real-time second. Reaching zero or pressing back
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


public class MFUIGuildReplicDeath : MaskScreenUI
{
    UERoot mRoot = null;

    UELabel mTimeLb = null;

    bool mBeginTips = false;
    float mTipsLastTime = 0;
    int mTime = 10;//秒
    float mUpdateInterval = 1.0f;//秒

    public MFUIGuildReplicDeath()
    {
        LoadFile();
    }

    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhandoujiesuan/JS_guildlevel1.gui.xml") as UERoot;
        AddChild(mRoot);
        mRoot.TouchPassHere = true;
        TouchPassHere = true;
        Init();
    }
    public override uint GetID()
    {
        return (uint)EUIID.UIID_GuildReplicDeath;
    }
    public override void Dispose()
    {
        mTimeLb = null;
        base.Dispose();
    }

    public override void Init()
    {
        UEImageBox img = mRoot.GetUI("Img_jieshu") as UEImageBox;
        img.PlayAnimate(0, 1, null);

        mTimeLb = mRoot.GetUI("daojishi") as UELabel;

        mRoot.GetUI("Btn_back").OnTouchClick = OnClickReturn;

        GuildSystem guildSys = GameSystem.GetGameSystem<GuildSystem>();
        // Plain assignment replaces any handler GuildSystem already held for this event instead of
        // adding to it.
        guildSys.OnRecvGuildReplicDeath = OnGuildReplicDeath;
    }

    void OnGuildReplicDeath(int hurt, List<ItemBaseNetData> itemList)
    {
        mBeginTips = true;

        UELabel hurtLabel = mRoot.GetUI("Txt_shuzi") as UELabel;
        UELabel itemCountLabel = mRoot.GetUI("Txt_num") as UELabel;

        hurtLabel.Text = hurt.ToString();

        UEImageBox itemIcn = mRoot.GetUI("img_icon") as UEImageBox;
        itemIcn.Visible = false;
        UEImageBox itemBg = mRoot.GetUI("img_color") as UEImageBox;
        itemBg.Visible = true;

        if (itemList.Count > 0)
        {
            itemIcn.Visible = true;
            itemBg.Visible = true;

            // Only the first entry of the list is shown.
            ItemBase item = ItemManager.getInstance.getItem(itemList[0]);

            itemCountLabel.Text = item.getItemNum().ToString();

            Image image = MFUICommon.CreateImage(item.getItemIcon(), "/Icon/", ".png");

            if (image != null)
            {
                itemIcn.SetImage(image);
            }

            // The frame name comes from the item's color minus one, so color 3 gives img_ck_002.
            Image bgImage = MFUICommon.CreateImage("img_ck_00" + (item.getItemColor() - 1), "/Icon/", ".png");

            if (bgImage != null)
            {
                itemBg.SetImage(bgImage);
            }
        }
    }

    void OnClickReturn(DisplayNode sender)
    {
        CloseSelf();
        GameSystem.GetInstance().GetBattleSystem().RequestBattleLeave();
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
            // mTipsLastTime starts at 0, so once the app has run for more than a second, the first
            // tick comes on the first Update after the response and shows 9. Each later tick needs
            // more than a second of real time, and the tenth tick reaches 0.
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
            // Passing null works because OnClickReturn ignores its sender.
            OnClickReturn(null);
        }
    }
}

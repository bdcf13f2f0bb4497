/*
 * Shows the first-recharge gift: its items in the layout's slots, a profession-specific effect,
 * and one toggle button that either claims the gift or leads to the recharge panel. Construction
 * loads the layout, wires the buttons, registers handlers on RechargeRewardSystem and sends
 * RechargeRewardRequest(1). SetRechargeInfo fills the view from the reply and stores the reward id
 * on the toggle. A successful claim closes the panel.
 */
using System.Collections.Generic;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Layout;
using CommonUI.Node;
using CommonUI.Display;
using CommonUI.UI;
using CommonUI.Action;
using CommonUI.Gemo;
using CommonUI.Cell.Game;
public class MFUIFirstRechargePanel : MaskScreenUI
{
    private UERoot mRoot;
    private UETextButton btnClose;
    private UEToggleButton btnReqGift;
    private UEImageBox ImgRewardEffect;
    private UEImageBox mPlayerImg;
    private UEImageBox mWeaponCPJ;
    private RechargeRewardSystem mSystem;
    public MFUIFirstRechargePanel()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/shouchongyuchongzhi/shouchongjiemian.gui.xml") as UERoot;
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
		mRoot.setSize(1.0f,1.0f);
        AddChild(mRoot);
        FindCompment();
    }
    protected override void FindCompment()
    {
        UECanvas canvasBg = mRoot.GetUI("Cvs_shouchong") as UECanvas;
        canvasBg.X = -canvasBg.Width * 0.5f;
        canvasBg.Y = -canvasBg.Height * 0.5f;
        mWeaponCPJ = mRoot.GetUI("cpj") as UEImageBox;
        btnClose = mRoot.GetUI("guanbianniu") as UETextButton;
        btnClose.OnTouchClick = OnBtn_Close;
        btnReqGift = mRoot.GetUI("lingquchongzhianniu") as UEToggleButton;
        btnReqGift.OnTouchBegin = OnBtn_Click;
        ImgRewardEffect = mRoot.GetUI("libaoanniucpj") as UEImageBox;
        // OnRechargeRewardInfo is assigned with =, replacing any handler set earlier, while
        // OnReceiveReward is added with +=.
        mSystem = GameSystem.GetGameSystem<RechargeRewardSystem>();
        mSystem.OnRechargeRewardInfo = SetRechargeInfo;
        mSystem.OnReceiveReward += ReceiveRewardSuccess;
		mSystem.RechargeRewardRequest(1);
		mRoot.ScaleX = mRoot.ScaleY = 1.0f;
    }
    private void SetRechargeInfo(int num, List<RechargeRewardInfo> infoList)
    {
        // Items and the button are filled only when exactly one reward arrives; with any other
        // count, only the profession effect is set.
        if (infoList.Count == 1)
        {//只取第一个就可以了
            RechargeRewardInfo rewardInfo = infoList[0];
            for (int i = 0; i < rewardInfo.itemId.Length; i++)
            {
                UECanvas itemCvs = mRoot.GetUI("iconkuang" + (i + 1)) as UECanvas;
                // Slots are looked up as iconkuang1, iconkuang2, and so on; an item with no
                // matching slot is skipped.
                if (itemCvs != null)
                {
                    UECanvas icon = itemCvs.GetUI("icon") as UECanvas;
                    icon.Visible = true;
                    UEImageBox duang = itemCvs.GetUI("duang") as UEImageBox;
                    if (duang != null)
                    {
                        duang.Visible = true;
                    }

                    ItemBase itemBase = ItemManager.getInstance.getItem(rewardInfo.itemId[i]);
                    itemBase.setItemNum(rewardInfo.itemNum[i]);
                    UELabel Label = itemCvs.GetUI("Txt_name") as UELabel;
                    Label.Visible = true;
                    Label.Text = itemBase.getItemNameLang();
                    MFItem item = new MFItem(itemBase);
                    item.OnTouchClick = OnClickItem;
                    
                    icon.RemoveAllChildren(true);
                    icon.AddChild(item);
                }
            }
            // The toggle carries the reward id for the claim request. It is selected, and the
            // button effect shown, only when the reward is claimable.
            btnReqGift.UserTag = rewardInfo.id;
            if (rewardInfo.state == (int)RechargeRewardInfo.RewardGotState.CanGot)
            {
                btnReqGift.IsSelect = true;
                ImgRewardEffect.Visible = true;
            }
            else
            {
                btnReqGift.IsSelect = false;
                ImgRewardEffect.Visible = false;
            }
        }
        byte job = RoleDataManager.getInstance().characterInfo.prof;
        SetCPJ(job);
    }
    private void OnClickItem(DisplayNode sender)
    {
        MFItem item = sender as MFItem;
        if (item.GetItemInfo().getItemType() == 3)
        {
            MFUIFashionTipsPanel panel = MFItemOP.ShowItemInfoBox(item.GetItemInfo()) as MFUIFashionTipsPanel;
            panel.SetRenewBtnShow(false);
        }
        else
        {
            MFItemOP.ShowItemInfoBox(item.GetItemInfo());
        }
    }
    private void SetCPJ(byte prof)
    {
        string name = string.Empty;
        // Only professions 1 and 3 select a named effect; any other value leaves the name empty.
        switch(prof)
        {
            case 1:
                name = "ef_jian";
                break;
            case 3:
                name = "ef_gong";
                break;
            default:
                break;
        }
        // Previous effect children are removed so that a second reply does not stack effects.
        mWeaponCPJ.RemoveAllChildren(true);
        mWeaponCPJ.Visible = true;
        CSpriteMeta cpjMeta = MFUICommon.CreateCSpriteMeta(name, "/dynamic/shouchongjiemian/" + name + "/output/", name);
        UILayout layout = new UILayout(UILayoutStyle.Style.UI_IMAGE);
        layout.InitFromSprite(UILayoutStyle.Style.UI_SPRITE, cpjMeta, 0);
        mWeaponCPJ.Layout = layout;
    }
    private void SetPlayerImg(byte prof)
    {
        string name = "img_shouchong_man";
        // Any profession other than 3 ends up with the first image name.
        switch(prof)
        {
            case 1:
                name = "img_shouchong_man";
                break;
            case 3:
                name = "img_shouchong_girl";
                break;
            default:
                break;
        }
        Image img = MFUICommon.CreateImage(name, "/dynamic/shouchongjiemian/", ".png");
        mPlayerImg.SetImage(img);
        mPlayerImg.Visible = true;
    }

    private void ReceiveRewardSuccess()
    {
        // A successful claim closes the panel at once, without the shrink animation.
        CloseSelf();
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    private void OnBtn_Click(DisplayNode sender)
    {
        UEToggleButton reqGiftTB = sender as UEToggleButton;
        // The check reads the selection as it stands when the touch begins. If unselected, the
        // claim for the id in UserTag is sent; if selected, the VIP recharge panel opens and this
        // panel closes. Each branch flips the selection.
        if (!reqGiftTB.IsSelect)
        {
            reqGiftTB.IsSelect = true;
            mSystem.ReceiveRechargeRewardRequest(reqGiftTB.UserTag);
        }
        else
        {
            reqGiftTB.IsSelect = false;
            VIPSystem system = GameSystem.GetGameSystem<VIPSystem>();
            system.OpenRechargePanel();
            CloseSelf();
        }
    }
    public override uint GetID()
    {
        return 40120301u;
    }
    public override void Dispose()
    {
        // Button handlers and the receive handler are detached so that neither the buttons nor the
        // system call into the disposed panel.
        mRoot = null;
        btnClose.OnTouchClick = null;
        btnClose = null;
        btnReqGift.OnTouchBegin = null;
        btnReqGift = null;
        mPlayerImg = null;
        mWeaponCPJ = null;
        ImgRewardEffect = null;
        mSystem.OnReceiveReward -= ReceiveRewardSuccess;
        base.Dispose();
    }
    private void OnBtn_Close(DisplayNode sender)
    {
        Hide();
    }
    public override void Show()
    {
        isShow = true;
        Enable = true;
        // Opens from a tenth of full size with a 0.4 s elastic scale.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction spacl = new ScaleAction();
		spacl.ScaleX = 1.0f;
        spacl.ScaleY = 1.0f;
        spacl.Duration = 0.4f;
        spacl.TransitionsType = (int)CommonUI.Action.TransitionsType.ELASTICINOUT;
        mRoot.AddAction(spacl);
    }
    public override void Hide()
    {
        isShow = false;
        // Closing waits for HideCallBack, which runs when the 0.3 s shrink finishes.
        ScaleX = ScaleY = 1.0f;
        ScaleAction spacl = new ScaleAction();
        spacl.ScaleX = 0.1f;
        spacl.ScaleY = 0.1f;
        spacl.Duration = 0.3f;
        spacl.TransitionsType = (int)CommonUI.Action.TransitionsType.BACKIN;
        spacl.ActionFinishCallBack = HideCallBack;

        mRoot.AddAction(spacl);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }
}

/*
 * Drives the equipment talent-inheritance screen. UpdateInheritData shows the equip at
 * curEquipmentLoc with its current extra properties and hides the inherit side. The select button
 * opens a backpack panel that is given this instance, and SetSelectEquip then shows the chosen
 * equip's inheritable properties and materials and enables the inherit button. Pressing inherit
 * checks the materials and sends SendInheritRequest with mBackpackIndex and curEquipmentLoc;
 * InheritSystem's response event then calls ShowInheritedInfo, which applies the result and
 * redraws. Init must run before use, and Uninit removes the event handler that Init added.
 */
using System.Collections.Generic;
using UnityEngine;
using TALMERA;
using Talnenia.Net;
using CommonUI.UI;
using CommonUI.Display;
using CommonUI.Node;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Action;
using CommonUI.Gemo;

public class MFUIEquipInherit : MFUIEquipment
{
    private MFUIStrengthenlPanel mControlPanel;          //上级面板
    private MFUIInheritBackpackPanel mEquipBackpackPanel;    //背包查看
    //Canvas
    private UECanvas mPropertyCanvas;       //当前属性
    private UECanvas mInheritProtyCanvas;    //可继承的属性
    private UECanvas mMaterialCanvas;       //需要材料
    //Button
    private UETextButton mAddEquipBtn;
    private UETextButton mInheritBtn;
    //Label
    private UELabel mInheritEquip;    //天赋继承装备名字
    //ImageBox
    private UEImageBox mArrowImageBox;
    //装备天赋
    private List<PackData> mEquipInherit;
    //装备可继承天赋
    private List<PackData> mEquipCanInherit;
    /// <summary>
    /// Backpack slot of the equip chosen in SetSelectEquip; it is sent as the source index with the
    /// inherit request.
    /// </summary>
    private short mBackpackIndex;

    private MFItem mMfItem;

    /// <summary>
    /// Largest property count passed to SetInheritInterface since UpdateInheritData last reset it
    /// to 0; SetSelectEquip lights the effect on rows up to this count.
    /// </summary>
    private int mMaxInheritNum = 0;

    public MFUIEquipInherit()
    {
        root = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuangbei/zhuangbei_chuanchen.gui.xml") as UERoot;
        AddChild(root);
    }

    public override void Init(MFUIStrengthenlPanel controlPanel)
    {
        mControlPanel = controlPanel;
        mPropertyCanvas = (UECanvas)root.GetUI("chuancheng1");
        mInheritProtyCanvas = (UECanvas)root.GetUI("chuancheng2");
        mMaterialCanvas = (UECanvas)root.GetUI("chuanchencailiao");
        mArrowImageBox = (UEImageBox)root.GetUI("jiantou");
        mAddEquipBtn = (UETextButton)root.GetUI("addButton");
        mAddEquipBtn.OnTouchBegin = OnClickSelect;
        mInheritBtn = (UETextButton)root.GetUI("jichen_btn");
        mInheritBtn.OnTouchBegin = OnClickInherit;
        mInheritEquip = (UELabel)root.GetUI("zhuangbeiming2");

        // UpdateInheritData runs here so the screen opens showing the current equip. The += below
        // pairs with the -= in Uninit, and a second Init without Uninit would add the handler
        // twice, so each response would be handled twice.
        InitEquipCanvas();
        CloneCanvas(mPropertyCanvas);
        CloneCanvas(mInheritProtyCanvas);
        UpdateInheritData();
        InheritSystem mInheritSystem = GameSystem.GetGameSystem<InheritSystem>();
        mInheritSystem.OnInheritResponse += ShowInheritedInfo;
    }

    private void OnClickInherit(DisplayNode sender)
    { 
        // ShowContent(false) disables this button until a source equip is chosen, so presses
        // before that stop here.
        if(sender.Disable)
        {
            return;
        }
        EquipItem item = (EquipItem)RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc);
        // The request is sent only from the callback given to checkStuffIsEnough, which checks the
        // materials listed for the equip at curEquipmentLoc.
        RoleDataManager.getInstance().checkStuffIsEnough(item.getEquipInheritUI().needStuffList, delegate()
        {
            InheritSystem inheriSystem = GameSystem.GetGameSystem<InheritSystem>();
            inheriSystem.SendInheritRequest(mBackpackIndex, curEquipmentLoc);
        });
    }
    private void ShowInheritedInfo(InheritResponse response)
    {
        //Prompt
        HerosPrompt.Prompt(response.messageTips, null, null, false);
        // An Opt() of 0 is also the case in which InheritResponse.parseBytes reads propertyIdList;
        // for any other value only the prompt is shown.
        if(response.Opt() == 0)
        {
            EquipItem item = (EquipItem)RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc);
            EquipItem.EquipInheritUI equipInheritUI = item.doInheritEquip(response.propertyIdList);

            // Redrawing also removes the source icon and disables the inherit button, so another
            // inherit needs a fresh selection.
            UpdateInheritData();
        }

    }
    private void ShowInheritEffect(DisplayNode effectAni,bool show)
    {
        if (effectAni != null)
        {
            effectAni.Visible = show;
        }
    }
    private void SetInheritInterface(int maxBaptizeNum, Dictionary<int, string> baptizeProDict, UECanvas inheritCanvas)
    {
        // Rows are named Cvs_shuxing1, Cvs_shuxing2 and so on, so i counts from 1, and each map
        // entry takes one row.
        int i = 1;

        // The count includes entries with negative keys, since those also take a row;
        // mMaxInheritNum only grows here.
        int baptizeEquipLength = baptizeProDict.Count;
        //记录最大继承数量
        if (mMaxInheritNum < baptizeEquipLength)
        {
            mMaxInheritNum = baptizeEquipLength;
        }
        //有继承属性
        foreach (KeyValuePair<int, string> kvp in baptizeProDict)
        {
            UECanvas canvas = (UECanvas)inheritCanvas.GetUI("Cvs_shuxing" + i);
            DisplayNode img = canvas.GetUI("img_texiao");
            // A negative key fills its row with the open text instead of a value. Example: with
            // maxBaptizeNum 2 and entries enumerated as (5,"a"), (-1,""), (7,"b"), row 1 shows "a"
            // with the effect and row 2 shows the open text. Row 3 shows "b" with lab2 hidden, the
            // text disabled and no effect, because 3 > 2.
            if (kvp.Key < 0)
            {
                SetOpenText(inheritCanvas, i);
                i++;
            }
            else
            {
                UETextBoxHtml textBox = SetBaptizeValue(kvp.Value + string.Empty, i, canvas, "shuxing" + i);
                //已继承属性
                ShowInheritEffect(img, true);
                if (i > maxBaptizeNum)
                {
                    canvas.GetUI("lab2").Visible = false;
                    textBox.Disable = true;
                    ShowInheritEffect(img, false);
                }
                i++;
            }
        }
        // Rows left over up to maxBaptizeNum get the open text; with one entry and a maximum of 3,
        // rows 2 and 3 are filled here.
        for (; i <= maxBaptizeNum; i++)
        {
            SetOpenText(inheritCanvas, i);
        }
    }
    private void RemoveMfEquipItem()
    {
        if(mMfItem != null)
        {
             mMfItem.RemoveFromParent();
            mMfItem = null;
        }
       
    }
    public void UpdateInheritData()
    {
        RemoveMfEquipItem();
        // Reset before SetInheritInterface, so the count reflects only the equip drawn below and
        // any source equip selected afterwards.
        mMaxInheritNum = 0;
        mInheritEquip.Text = TextConstant.GetValue(TextConstantName.CLICK_ADD_EQUIP);
        mInheritEquip.SetTextColor(TALMERA.Color.White.RGBA);
        mControlPanel.UpdateCharacterInfo();
        // The as cast yields null when the slot holds no EquipItem, and the property area is then
        // not redrawn.
        EquipItem item = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
        if (item != null)
        {
            UECanvas inheritCanvas = ReplaceCanvas(mPropertyCanvas);
            ShowContent(false);
            ShowCurrentEquip(item, mControlPanel);
            EquipItem.EquipInheritUI equipInheritUI = item.getEquipInheritUI();
            // Both lists are kept for OnClickSelect, which hands them to the backpack panel.
            mEquipInherit = equipInheritUI.cantInheritList;
            mEquipCanInherit = equipInheritUI.canInheritList;
            SetInheritInterface(equipInheritUI.maxExtraByStar, equipInheritUI.equipExtraMap, inheritCanvas);
        }
    }
    private void OnClickSelect(DisplayNode sender)
    {
        mEquipBackpackPanel = new MFUIInheritBackpackPanel();
        mControlPanel.AddChild(mEquipBackpackPanel);
        // The lists are assigned before Init, so they are already set while the panel initializes.
        mEquipBackpackPanel.equipInherit = mEquipInherit;
        mEquipBackpackPanel.equipCanInherit = mEquipCanInherit;
        mEquipBackpackPanel.Init(mControlPanel, this);

    }
    public void ClickEquipment(int loc)
    {
        // loc is narrowed to a byte, the type sent as the equip slot.
        curEquipmentLoc = (byte)loc;
        UpdateInheritData();
    }
    private void ShowContent(bool check)
    {
        // This Disable flag is the one OnClickInherit checks.
        mInheritBtn.Disable = !check;
        mInheritProtyCanvas.Visible = check;
        mMaterialCanvas.Visible = check;
        mArrowImageBox.Visible = check;
    }
    //背包界面选择装备后
    public void SetSelectEquip(EquipItem equip, short backpackIndex)
    {
        RemoveMfEquipItem();
        // With null, only the previous icon is removed; the label text, the backpack index and the
        // inherit side keep their state.
        if (equip != null)
        {
            mMfItem = new MFItem(equip);
            mAddEquipBtn.AddChild(mMfItem);//设置图片
            mInheritEquip.Text = equip.getItemNameLang();
            mInheritEquip.SetTextColor(TextConstant.GetColorByItemLv((byte)equip.getTips().color));
            
            mBackpackIndex = backpackIndex;
            ShowContent(true);
            EquipItem.EquipInheritUI equipInheritUI = equip.getEquipInheritUI(equip);
            //继承界面
            UECanvas inheritCanvas = ReplaceCanvas(mInheritProtyCanvas);
            SetInheritInterface(equipInheritUI.maxInheritByStar, equipInheritUI.equipInheriMap, inheritCanvas);
            // Rows up to maxExtraByGame get the effect only within mMaxInheritNum. Example: if the
            // current equip drew 2 properties and the source equip 3, rows 1 to 3 are lit and the
            // rest are dark.
            for (int i = 1; i <= equipInheritUI.maxExtraByGame; i++)
            {
                UECanvas canvas = (UECanvas)inheritCanvas.GetUI("Cvs_shuxing" + i);
                DisplayNode img = canvas.GetUI("img_texiao");
                
                if (i <= mMaxInheritNum)
                {
                    ShowInheritEffect(img, true);
                }
                else
                {
                    ShowInheritEffect(img, false);
                }
            }

            //需求材料
            if (equipInheritUI.needStuffList.Count > 0)
            {
                // SetMaterialData is skipped when no material is needed.
                SetMaterialData(equipInheritUI.needStuffList);
            }
        }
    }
    public override void Uninit()
    {
        InheritSystem mInheritSystem = GameSystem.GetGameSystem<InheritSystem>();
        // Removes the handler added in Init, so responses arriving after this no longer reach this
        // screen.
        mInheritSystem.OnInheritResponse -= ShowInheritedInfo;
        base.Uninit();
    }

}

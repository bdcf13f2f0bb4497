/*
 * Strengthen form for one equipment slot: the constructor loads its layout into root; Init caches
 * widgets, subscribes to strengthen responses and draws the slot; Uninit unsubscribes before the
 * base tear-down. Clicking either button sends a request of type 0 or 1 once the needed materials
 * are confirmed, and a successful response levels up the item and redraws the form. A failed level
 * or quality check disables both buttons and shows a prompt instead of the materials.
 */
using System;
using System.Collections.Generic;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using Talnenia.Net;

public class MFUIStrengthen : MFUIEquipment
{
    private const String WAY_FINDING_BTN = "img_lq_000";
    private const String WAY_FINDING_PATH = "/static/";
    private const Int32 TEST_STRENGTHEN_LEVEL = 1;
    private const Int32 TOTAL_MATERIAL_COMPOSING = 3;
    private const Int32 TOTAL_LVL = 10;
    private const Int32 STRENGTHEN_TYPE = 0;
    private const Int32 MAX_STRENGTHEN_TYPE = 1;
    private const Int32 DIAMOND_PARM_NUM = 6;
    private const Int32 QUALITY_PROMPT = 2;
    private MFItemNew mFindPathItem;
    private GoodItemBase mMaterialData = null;
    private MFUIItemInfoPanelNew mPropInfoPanel;
    private StrengthenSystem mStrengthenSystem;
    private Int32 mCurPropId;
    private Byte mCurStrengthenType = STRENGTHEN_TYPE; //强化方式 0 1
    /// <summary>
    /// Set to NEED_DIAMOND when a response arrives and cleared to 0 on each click.
    /// </summary>
    private Byte mIsDiamond = 0;
    private string mDiamondContent=string.Empty;
    private bool mEnoughGold = true;
    private UETextButton mStrengthenBtn;
    private UETextButton mMaxStrengthenBtn;
    
    //--------------------------------------
    public MFUIStrengthen()
    {      
        // root must be loaded here, before Init, because base.Init looks up every widget through
        // it.
        root = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuangbei/zhuangbei_qianghua.gui.xml") as UERoot;
        this.AddChild(root);    
    }

    //--------------------------------   
    private void InitStrengthenBtn()
    {
        mStrengthenBtn = (((UICompment)root).GetUI("qianghua_btn") as UETextButton);
        mMaxStrengthenBtn = (((UICompment)root).GetUI("yijianqianghua_btn") as UETextButton);
    }

    /// <summary>
    /// Re-arms both buttons with the same handler; UserTag carries the strengthen type (0 or 1)
    /// that ClickStrengthen reads back.
    /// </summary>
    private void SetStrenBtnEvent()
    {
        mStrengthenBtn.OnTouchClick = ClickStrengthen;
        ((UICompment)mStrengthenBtn).UserTag = STRENGTHEN_TYPE;
        mStrengthenBtn.Disable = false;
        mMaxStrengthenBtn.OnTouchClick = ClickStrengthen;
        (((UICompment)mMaxStrengthenBtn)).UserTag = MAX_STRENGTHEN_TYPE;
        mMaxStrengthenBtn.Disable = false;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init(MFUIStrengthenlPanel controlPanel)
    {
        // Base widgets come first; the buttons and star canvases must be cached before
        // UpdateEquipInfo, which disables or arms the buttons and calls SetStar.
        base.Init(controlPanel);
        mStrengthenSystem = GameSystem.GetGameSystem<StrengthenSystem>();
        UECanvas cvs_qianghua = (UECanvas)((UICompment)root).GetUI("Cvs_qianghua");
     
        mStrengthenSystem.OnEquipStrengthenResponse += HandleStrengthenResponse;
        InitStrengthenBtn();
        starFrameCvs = (((UICompment)root).GetUI("Cvs_xingji") as UECanvas);
        starCvs = (((UICompment)root).GetUI("Cvs_xing1") as UECanvas);
        // The single star stays hidden as a template, and SetStar shows its clones.
        starCvs.Visible = false;
        mStrengthenSystem.GetStrengthenData();

        UpdateEquipInfo(false);
        root.Visible = true;
    }

    /// <summary>
    /// 反初始化
    /// </summary>
    public override void Uninit()
    {
        UECanvas cvs_qianghua = (UECanvas)((UICompment)root).GetUI("Cvs_qianghua");
 
        // Unsubscribes before base.Uninit disposes root, so later responses cannot redraw disposed
        // widgets.
        mStrengthenSystem.OnEquipStrengthenResponse -= HandleStrengthenResponse;

        base.Uninit();
    }
    //--------------------------------------
    Boolean SetPrompt(String prompt)
    {
        // Disables both buttons, drops their handlers and writes the prompt; returning false lets
        // callers assign the result straight to showMaterial.
        mStrengthenBtn.Disable = true;
        mStrengthenBtn.OnTouchClick = null;
        mMaxStrengthenBtn.Disable = true;
        mMaxStrengthenBtn.OnTouchClick = null;
        conditionLbl.Text = prompt;
        return false;
    }

    /// <summary>
    /// Does nothing when the slot holds no EquipItem. The level check runs before the quality
    /// check, so a slot that fails both shows the level prompt; only a slot that passes both gets
    /// its buttons re-armed. Stars, properties and materials are drawn in every case.
    /// </summary>
    private void UpdateEquipInfo(Boolean isEffect)
    {
        EquipItem equipItem = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
        Boolean showMaterial = true;
        if (equipItem != null)
        {
            conditionLbl.Visible = true;

            if (!mStrengthenSystem.CheckEnoughLvl(curEquipmentLoc))
            {
                showMaterial = SetPrompt(ItemManager.getInstance.gameDictMap.getValue("equipStrenError", "gameDictMap1").getValue(LVL_PROMPT, "gameDictMap2"));
                                                                                  
            }
            else if (!mStrengthenSystem.CheckNeedQuality(curEquipmentLoc))
            {
                showMaterial = SetPrompt(ItemManager.getInstance.gameDictMap.getValue("equipStrenError", "gameDictMap1").getValue(QUALITY_PROMPT, "gameDictMap2"));    
            }
            else
            {
                conditionLbl.Visible = false;
                SetStrenBtnEvent();
            }
            SetStar(equipItem.getTips().equipStar, equipItem.getTips().equipStarMax);
            EquipItem.EquipStrenUI equipStrenUI = equipItem.getEquipStrenUI();
            List<ItemBase.BaseProperty> propertyList = equipStrenUI.basePList;
            List<ItemBase.ItemSimpleInfo> materialList = equipStrenUI.needStuffList;
            SetPropertyAndMaterial(showMaterial, equipItem, propertyList, materialList);
        }
    }
    public void ClickEquipment(Int32 loc)
    {
        // The slot number is cast to Byte, so outside a checked context it wraps; for example, 257
        // becomes 1.
        curEquipmentLoc = (Byte)loc;
        UpdateEquipInfo(false);
    }
    //客户端请求强化
    private void Strengthen(DisplayNode sender)
    {
        // Material sufficiency is checked for this slot; the request is sent from the callback and
        // reads the slot and type as they are when the callback runs.
        EquipItem equipItem = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
        RoleDataManager.getInstance().checkStuffIsEnough(equipItem.getEquipStrenUI().needStuffList,delegate()
        {
            mStrengthenSystem.SendEquipStrengthenRequest(curEquipmentLoc, mCurStrengthenType);
        });

        mIsDiamond = 0;   
    }

    private void ClickStrengthen(DisplayNode sender)
    {
        EquipItem equipItem = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
        // An empty slot ignores the click.
        if (equipItem == null)
        {
            return;
       
        } 

        // UserTag, set in SetStrenBtnEvent, is 0 for STRENGTHEN_TYPE and 1 for
        // MAX_STRENGTHEN_TYPE.
        mCurStrengthenType = (Byte)(sender as UICompment).UserTag; 
        mIsDiamond = 0;     
       
        Strengthen(sender);
    }

    //成功返回
    private void HandleStrengthenResponse(EquipmentStrengthenResponse response)
    {
        // Every response shows its message tip; only on success is the new level applied to the
        // item in the response's slot, the form redrawn for the current slot, and the sound
        // played.
        EquipmentStrengthenResponse er = response;
        
        mIsDiamond = NEED_DIAMOND;

       HerosPrompt.Prompt(er.messageTips, null, null, false);
        if (er.Success)
        {
            EquipItem equipItem = RoleDataManager.getInstance().getEquipDataByPlace(er.equipLoc) as EquipItem;
            equipItem.doStrenEquip(er.strenLvl);
            UpdateEquipInfo(true);  
            ChangePropertySucess();
        }   
    }
    /// <summary>
    /// Public refresh entry point that redraws the current slot.
    /// </summary>
    public void SetStrengthenData()
    {
        UpdateEquipInfo(false);
    }   
}

/*
 * Client side of equipment strengthening. Init loads the equipment location table and registers
 * this system with FeedBackSystem, and Dispose undoes both. SendEquipStrengthenRequest shows the
 * loading indicator and sends the request; the response hides it and raises
 * OnEquipStrengthenResponse. OpenStrengthenPanel records the requested tab and slot, then opens
 * the strengthen panel by its id. The Check methods test strengthen level, maximum level and
 * materials for one slot.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;
using Object = UnityEngine.Object;
using CommonUI.Gemo;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 强化系统，包括强化，升级，合石，镶嵌，培养，继承等
/// </summary>
public class StrengthenSystem : GameSystemBase, IFeedBack
{
    private const string FILE_PATH = "/script/strengthen/item_strengthen.xml";
    private const string INQUIRE_NODE = "item_strengthens";
    private const string ID_STRING = "equipPlace";
    private const string PROP_PROPERTY = "prop";
    private const string CORRECTION_FACTOR = "revised";
    private const string CORRECTION_FACTOR_VALUE = "value";

    private const string EQUIP_LOC_FILE_PATH = "xml/strengthen/equipImage";
    private const string EQUIP_LOC_NODE = "locations";
    private const string EQUIP_LOC_VALUE = "locKey";

    private const string STRENGTHEN_PROPERTY1 = "prop1";
    private const string STRENGTHEN_VALUE1 = "value1";
    private const string ABSOLUTE_VALUE1 = "fixedValue1";

    private const string CONSUME_MONEY = "needMoney";

    private const string STRENGTHEN_LEVEL = "strLvl";

    private const string VALUE = "value";
    private const string NAME = "name";
    private const int LEVEL_OFFSET = 100;
    private const int PROPERTY_INDEX = 1;
    public const int TEST_EQUIP_ID = 20211001;
    public const string EQUIP_PATH = "/Icon/"; 
    /// <summary>
    /// Id of the strengthen panel's UI data, used for the system id and for opening the panel.
    /// </summary>
    private const uint STRENGTHEN_PANEL_ID = 40140200u;

    /// <summary>
    /// Loaded lazily by GetStrengthenData, so it stays null until that is called.
    /// </summary>
    private XMLTable mStrengthenTable;
    private XMLTable mEquipmentLocTable = new XMLTable();

    public const int SECOND_PROPERTY_INDEX = 2;

    public int equipLoc;        //装备坐标(数据表中,1:武器,2:盔甲,3:手套,4:靴子,5:项链,6:戒指)
    public bool canStrengthen = true;
    /// <summary>
    /// Tab last requested through OpenStrengthenPanel.
    /// </summary>
    public StrengthenType panelValue;

    public enum StrengthenType : uint 
    {
        /// <summary>
        /// Tab ids start at 1, and the rest follow in order up to show_Inherit = 5.
        /// </summary>
        show_Strengthen = 1,
        show_Quality,
        show_Mosaic,
        show_Baptize,
        show_Inherit,
    }

    public StrengthenSystem()
    {
        
    }

    public delegate void EquipStrengthenEventHandler(EquipmentStrengthenResponse response);
    public event EquipStrengthenEventHandler OnEquipStrengthenResponse;
    public delegate void StrengthenMaterialEventHandler(StrengthenMaterialResponse response);
    public event StrengthenMaterialEventHandler OnStrengthenMaterialResponse;


    /// <summary>
    /// 初始化函数，读取一些固定资源
    /// </summary>
    public override void Init()
    {
        base.Init();
        mEquipmentLocTable.AnalysisXml(EQUIP_LOC_FILE_PATH, EQUIP_LOC_NODE, EQUIP_LOC_VALUE);
        // Registers under the same type that FBT returns, and Dispose removes that same entry.
        FeedBackSystem.Add(FeedBackSystem.FeedBackSysType.Strengthen, this);
    }

    public void GetStrengthenData()
    {
        // Parses the strengthen table only on the first call; later calls reuse it.
        if (mStrengthenTable == null)
        {
            mStrengthenTable = new XMLTable();
            mStrengthenTable.AnalysisMpqXmlWithTwoField(FILE_PATH, INQUIRE_NODE, ID_STRING, STRENGTHEN_LEVEL);
        }
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    protected override void Dispose()
    {
        FeedBackSystem.Remove(FeedBackSystem.FeedBackSysType.Strengthen);
        OnStrengthenMaterialResponse = null;
        OnEquipStrengthenResponse = null;
        // The strengthen table may never have been loaded, hence the null check.
        if (mStrengthenTable != null)
        {
            mStrengthenTable.Dispose();
        }
        if (mEquipmentLocTable != null)
        {
            mEquipmentLocTable.Dispose();
        }
        base.Dispose();
    }

   public override uint GetSysID()
    {
        // The system id comes from the UI data registered for the strengthen panel.
        return MFUIMgr.GetUIData(STRENGTHEN_PANEL_ID).SysId; 
	 }
	
   /// <summary>
	/// 打开强化界面
	/// </summary>
   public override bool Open(UIData data, ref string errorcode)
    {
        uint identify = data.ToFullId();
        // The tab id in data picks which strengthen tab opens; equipLoc is reset to 0 by the
        // default argument.
        OpenStrengthenPanel((StrengthenType)(data.TabId));
        return true;
    }


    /// <summary>
    /// 接收数据
    /// </summary>
    /// <param name="protocol">接收到的协议对象</param>
    protected override void HandleOnRecvData(Protocol protocol)
    {
        // Only the strengthen response is handled; other message ids are ignored.
        switch (protocol.MessageId())
        {
            case ProtocolID.EQUIPMENT_STRENGTHEN_RESPONSE:
                HandleEquipStrengthenResponse((EquipmentStrengthenResponse)protocol);
                break;
        }
    }

    /// <summary>
    /// 发送装备强化信息
    /// </summary>
    public void SendEquipStrengthenRequest(byte equipmentLoc, byte strengthenType)
    {
        MFUIAlertManager.ShowLoadings();
        NetModule.SendProtocol(new EquipmentStrengthenRequest()
        {
            equipmentLoc = equipmentLoc,
            strengthenType = strengthenType,
        });
    }

    void HandleEquipStrengthenResponse(Protocol protocol)
    {
        // The loading indicator is hidden before notifying, even when no handler is subscribed.
        MFUIAlertManager.ShowLoadings(false);
        EquipmentStrengthenResponse response = (EquipmentStrengthenResponse)protocol;
        if (null != OnEquipStrengthenResponse)
            OnEquipStrengthenResponse(response);
    }

    public EquipElement GetEquipLocData(byte loc)
    {
        return null;
    }

    public void OpenStrengthenPanel(StrengthenType panelId, int equipLocation = 0)
    {
        panelValue = panelId;
        equipLoc = equipLocation;
        UIData data = MFUIMgr.GetUIData(STRENGTHEN_PANEL_ID);
        // TabId is written into the UI data returned for the panel id before opening, so the panel
        // opens on the requested tab.
        data.TabId = (uint)panelId;
        MFUIMgr.OpenUIPanel(data.ToFullId());
    }

    private EquipItem.EquipStrenUI GetStrengthenData(int loc) 
    {
        // A slot must hold equipment; otherwise the cast gives null and the next call throws.
        EquipItem equipItem = RoleDataManager.getInstance().getEquipDataByPlace(loc) as EquipItem;
        EquipItem.EquipStrenUI strenUI = equipItem.getEquipStrenUI();
        return strenUI;
    }

    /// <summary>
    /// 检查是否未达最大强化等级
    /// </summary>
    public bool CheckNeedQuality(int loc)
    {
        EquipItem.EquipStrenUI strenUI = GetStrengthenData(loc);
        int level = strenUI.level;
        int maxLevel = strenUI.maxLevel;
        // Fails once the strengthen level reaches the item's maximum; e.g. level 10 with maxLevel
        // 10 returns false.
        if (level >= maxLevel)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 是否满足提升所需等级
    /// </summary>
    /// <returns></returns>
    public bool CheckEnoughLvl(int loc)
    {
        EquipItem.EquipStrenUI strenUI = GetStrengthenData(loc);
        int level = strenUI.level;
        // Strengthen level must stay below the character's level; e.g. character level 20 with
        // strengthen level 20 returns false.
        if (level >= GameData.Instance.m_Data_CharacterInfo.lvl)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 是否满足强化提升所需等级,材料(不包括金币)
    /// </summary>
    public bool CheckStrengthen(int loc)
    {
        // Checks run in order level, maximum, then materials, and the first failure returns false;
        // each check reads the slot's strengthen data again.
        if (!CheckEnoughLvl(loc)) { return false; }
        if (!CheckNeedQuality(loc)) { return false; }
        EquipItem.EquipStrenUI strenUI = GetStrengthenData(loc);
        foreach (ItemBase.ItemSimpleInfo item in strenUI.needStuffList)
        {
            // A material fails when number2 is below number1, as in the promote material check.
            if (item.number2 < item.number1)
            {
                return false;
            }
        }
        return true;
    }

    #region IFeedBack implementation
    public FeedBackSystem.FeedBackSysType FBT
    {
        get
        {
            return FeedBackSystem.FeedBackSysType.Strengthen;
        }
    }
    public bool Open(FeedBackSystem.FeedBackSysType type, List<string> parmList)
    {
        DEBUG.GYMLog("open");
        // Opens the panel by id without setting the tab, the slot or panelValue, and the type and
        // parameters are not read.
        MFUIMgr.OpenUIPanel(STRENGTHEN_PANEL_ID);
        return true;
    }
    #endregion
}

/*
 * Handles equipment star promotion on the client. SendEquipPromptRequest shows the loading
 * indicator and sends the request; when the matching response arrives, HandleOnRecvData hides the
 * indicator and raises OnEquipPromoteResponse to whoever subscribed. CheckEnoughLvl and
 * CheckEnoughMaterial judge locally whether an item can be promoted. GetStarCasName uses those
 * checks to pick the first equipped slot that is ready to promote.
 */
using System.Collections.Generic;
using Talnenia.Net;
using UnityEngine;

public class EquipPromoteSystem : GameSystemBase
{
    const int CUR_STAR_INDEX = 0;
    const int MAX_STAR_INDEX = 1;

    public EquipPromoteSystem()
    {
    }

    public delegate void EquipPromoteEventHandler(EquipPromoteResponse response);
    /// <summary>
    /// Raised once per promote response; Dispose clears all subscribers.
    /// </summary>
    public event EquipPromoteEventHandler OnEquipPromoteResponse;

    /// <summary>
    /// 初始化函数
    /// </summary>
    public override void Init()
    {
    }

    /// <summary>
    /// 接收数据
    /// </summary>
    /// <param name="protocol">接收到的协议对象</param>
    protected override void HandleOnRecvData(Protocol protocol)
    {
        // Only the promote response is handled; any other message id falls through and is ignored.
        switch (protocol.MessageId())
        {
            case ProtocolID.EQUIP_PROMOTE_RESPONSE:
                HandleEquipPromoteResponse((EquipPromoteResponse)protocol);
                break;
        }
    }

    /// <summary>
    /// Hides the loading indicator before notifying, so it is cleared even when no handler is
    /// subscribed and the response is dropped.
    /// </summary>
    void HandleEquipPromoteResponse(Protocol protocol)
    {
        MFUIAlertManager.ShowLoadings(false);
        EquipPromoteResponse response = (EquipPromoteResponse)protocol;
        if (null != OnEquipPromoteResponse)
            OnEquipPromoteResponse(response);
    }

    /// <summary>
    /// Shows the loading indicator before sending; the indicator stays up until
    /// HandleEquipPromoteResponse runs.
    /// </summary>
    public void SendEquipPromptRequest(byte equipmentLoc)
    {
        MFUIAlertManager.ShowLoadings();
        EquipPromoteRequest req = new EquipPromoteRequest();
        req.equipmentLoc = equipmentLoc;
        NetModule.SendProtocol(req);
    }

    /// <summary>
    /// 是否满足提升所需等级,是 = true
    /// </summary>
    /// <returns></returns>
    public bool CheckEnoughLvl(EquipItem equipmentInfo)
    {
        EquipItem.EquipStarUI starUI = equipmentInfo.getEquipStarUI();
        // Fails only when needLevel is strictly greater than level; e.g. needLevel 30 and level 30
        // passes.
        if (starUI.needLevel > starUI.level)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 是否满足提升所需材料
    /// </summary>
    /// <returns></returns>
    public bool CheckEnoughMaterial(EquipItem equipData)
    {  
        EquipItem.EquipStarUI equipStarUI = equipData.getEquipStarUI();
        List<ItemBase.ItemSimpleInfo> list = equipStarUI.needStuffList;
        // Each required stuff entry fails when number2 is below number1; e.g. number1 5 and
        // number2 3 returns false at once.
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].number2 < list[i].number1)
            {
                return false;
            }
        }
        // An item already at or above its star maximum is rejected even when the materials are
        // present.
        if (equipStarUI.equipStar >= equipData.getEquipStarMax())
        {
            return false;
        }
        if (!CheckEnoughLvl(equipData))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Walks the slot-to-canvas-name map in the dictionary's enumeration order. It returns the name
    /// for the first slot whose item exists, meets its level and passes CheckEnoughMaterial, or an
    /// empty string when none does.
    /// </summary>
    public string GetStarCasName()
    {
        var dict = new Dictionary<int, string>
        {
            { 1, "Cvs_wuqi" },
            { 2, "Cvs_xiongjia" },
            { 4, "Cvs_xiezi" },
            { 5, "Cvs_xianglian" },
            { 3, "Cvs_shoutao" },
            { 6, "Cvs_jiezhi" }
        };
        foreach (var item in dict)
        {
            EquipItem equip = RoleDataManager.getInstance().getEquipDataByPlace(item.Key) as EquipItem;
            // Empty slots, where the lookup or the cast yields null, are skipped.
            if (equip == null) { continue; }
            EquipItem.EquipStarUI starUI = equip.getEquipStarUI();
            if (starUI.needLevel > starUI.level) { continue; }
            if (CheckEnoughMaterial(equip))
            {
                return item.Value;
            }
        }
        return string.Empty;
    }

    protected override void Dispose()
    {
        OnEquipPromoteResponse = null;
    }
}

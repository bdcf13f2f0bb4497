/*
 * Client side of the mount feature. Each Request method shows the loading indicator with
 * ShowLoadings(true, ...) and sends one request message. Replies arrive in HandleOnRecvData, which
 * picks a case by message id. Most cases update the cached role data in RoleDataManager (mount
 * list, mount map, spall counts), call the matching public delegate if one is set, show the
 * reply's messageTip and call ShowLoadings(false, ...). Lookup helpers read mount table rows from
 * ItemManager to find the riding effect and speeds; the rebirth case uses them when the changed
 * mount is the one being ridden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Talnenia.Net;

public class MountsSystem : GameSystemBase
{
    /// <summary>
    /// Each event is a public delegate field rather than a C# event, so a subscriber that assigns
    /// with = replaces every earlier subscriber. The Hand* methods check for null before invoking,
    /// so having no subscriber is allowed.
    /// </summary>
    public delegate void MountsEnterEventHandler(MountsListResponse response);
    public MountsEnterEventHandler OnMountsEnter;

    public delegate void MountAdvancedEventHandler(MountAdvancedResponse response);
    public MountAdvancedEventHandler OnAdvancedEvent;

    public delegate void MountUpgradeEventHandler(MountUpgradeResponse response);
    public MountUpgradeEventHandler OnUpgradeEvent;

    public delegate void MountRideEventHandler(MountRideResponse response);
    public MountRideEventHandler OnRideEvent;

    public delegate void MountReBirthEventHandler(MountReBirthResponse response);
    public MountReBirthEventHandler OnReBirthEvent;


    public delegate void GetMountEventHandler(MountGetResponse response);
    public GetMountEventHandler OnGetMountEvent;


    public delegate void BreakMountEventHandler(MountBreakResponse response);
    public BreakMountEventHandler OnBreakMountEvent;


    public delegate void UpdateSpallHandler(MountSpallInfoChangeNotify notify);
    public UpdateSpallHandler OnUpdateSpallEvent;


    public delegate void MountsSkillUpgradeHandler(MountSkillUpgradeResponse response);
    public MountsSkillUpgradeHandler OnSkillUpgradeEvent;

    /// <summary>
    /// Stored only; CanGetFirstMount gets and sets it, and no other code here reads it.
    /// </summary>
    private bool mIsCanGetFirstMount = false;
    /// <summary>
    /// Defaults to kMountDomes. OpenMountsSystem overwrites it on every call, even when its default
    /// argument is used.
    /// </summary>
    private kMountTable mMountsPanelType = kMountTable.kMountDomes;
    public MountsListResponse m_MountsListResonse = new MountsListResponse();
    /// <summary>
    /// 当前打开坐骑面板的类型，1为坐骑穹顶，2为坐骑背包
    /// </summary>
    public kMountTable CurrentEnterMountsPanelType
    {
        get { return mMountsPanelType; }
        set { mMountsPanelType = value; }
    }

    public override uint GetSysID()
    {
        // Reads SysId from the UI data registered for the mounts panel id.
        return MFUIMgr.GetUIData(MFUIConstant.UI_ID_MountsPanel).SysId;
    }


    public override bool Open(UIData data, ref string errorcode)
    {
        uint sysid = data.ToFullId();
        // The tab is selected only when the panel opened, because the panel lookup and the OpenTab
        // call run only when ret is true.
        bool ret = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_MountsPanel);
        if (ret)
        {
            MFUIMountsPanel mountsPanel = (MFUIMountsPanel)MFUIMgr.GetMFUI(MFUIConstant.UI_ID_MountsPanel);
            mountsPanel.OpenTab(data.TabId);
        }
        return ret;
    }

    public void sortMountList()
    {

    }

    /// <summary>
    /// 开启坐骑系统，传入坐骑面板的类型（1为坐骑穹顶，2为坐骑背包）
    /// </summary>
    public void OpenMountsSystem(kMountTable mountsPanelType = kMountTable.kMountDomes)
    {
        // The panel type is stored before the panel opens, so it is already set while the panel is
        // opening.
        mMountsPanelType = mountsPanelType;
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_MountsPanel); ;
    }

    // Request mount list
    public void RequestMountsList()
    {
        // Every request method starts with the same call, and the matching reply case in
        // HandleOnRecvData turns the indicator off again.
        MFUIAlertManager.ShowLoadings(true, false, 10, null);

        MountsListRequest request = new MountsListRequest();
        NetModule.SendProtocol(request);

    }

    // Request ride or not mount
    public void RequestRideMount(int mountId)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10, null);

        MountRideRequest request = new MountRideRequest()
        {
            mountId = mountId
        };
        NetModule.SendProtocol(request);

    }

    //Request upgrade mount
    public void RequestUpgradeMount(int mountId)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10, null);

        MountUpgradeRequest request = new MountUpgradeRequest()
        {
            mountId = mountId
        };

        NetModule.SendProtocol(request);
    }


    public void RequestUpgradeSkill(int mountId, int skillId)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10, null);

        MountSkillUpgradeRequest request = new MountSkillUpgradeRequest
        {
            mountId = mountId,
            skillId = skillId
        };

        NetModule.SendProtocol(request);
    }

    //Request advanced mount
    public void RequestAdvancedMount(int mountId)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10, null);

        MountAdvancedRequest request = new MountAdvancedRequest()
        {
            mountId = mountId
        };

        NetModule.SendProtocol(request);
    }

    //Request get mount
    public void RequestGetMount(int mountId)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10, null);

        MountGetRequest request = new MountGetRequest()
        {
            mountId = mountId
        };
        NetModule.SendProtocol(request);
    }

    //Request resolute or rebuild mount
    public void RequesRebuildMount(int mountId, byte type)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10, null);

        MountReBirthRequest request = new MountReBirthRequest()
        {
            mountId = mountId,
            type = type
        };
        NetModule.SendProtocol(request);
    }

    //Pre-request break mount
    public void RequestPreBreakMount(int mountId)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10, null);

        MountPreBreakRequest request = new MountPreBreakRequest()
        {
            mountId = mountId
        };

        NetModule.SendProtocol(request);
    }

    /// <summary>
    /// dict maps material id to count. Only positive counts are sent. For example, {101: 3, 102: 0}
    /// adds one MaterialInfo (101 × 3) and leaves 102 out. An empty dict, or one with no positive
    /// counts, still sends the request with no materials.
    /// </summary>
    public void RequestBreakMount(int mountId, Dictionary<int, int> dict)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10, null);

        MountBreakRequest request = new MountBreakRequest();
        request.setMountId(mountId);
        foreach (KeyValuePair<int, int> kv in dict)
        {
            if(kv.Value>0)
            {
                MaterialInfo mater = new MaterialInfo();
                mater.materialId = kv.Key;
                mater.number = kv.Value;

                request.addMeterial(mater);
            }
        }
        NetModule.SendProtocol(request);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///Handle Server Mounts Reply
    ////////////////////////////////////////////////////////////////////////////////////////////////////////

    private void HandleEnterMountListResponse(MountsListResponse notify)
    {
        if (OnMountsEnter != null)
            OnMountsEnter(notify);
    }

    private void HandleGetMountResponse(MountGetResponse response)
    {
        if (OnGetMountEvent != null)
            OnGetMountEvent(response);
    }
    private void HandMonutRideResponse(MountRideResponse response)
    {
        if (OnRideEvent != null)
            OnRideEvent(response);
    }


    private void HandMonutReBirthResponse(MountReBirthResponse response)
    {
        if (OnReBirthEvent != null)
            OnReBirthEvent(response);
    }


    private void HandMonutAdvancedResponse(MountAdvancedResponse response)
    {
        if (OnAdvancedEvent != null)
            OnAdvancedEvent(response);
    }

    private void HandMountBreakResponse(MountBreakResponse response)
    {
        if (OnBreakMountEvent != null)
            OnBreakMountEvent(response);
    }

    private void HandMonutUpgradeResponse(MountUpgradeResponse response)
    {
        if (OnUpgradeEvent != null)
            OnUpgradeEvent(response);
    }

    /// <summary>
    /// The loading indicator is turned off only when a subscriber is set. With OnUpdateSpallEvent
    /// null, neither the event nor the ShowLoadings(false, ...) call runs.
    /// </summary>
    private void HandSpallUpdateResponse(MountSpallInfoChangeNotify notify)
    {
        if (OnUpdateSpallEvent != null)
        {
            OnUpdateSpallEvent(notify);
            MFUIAlertManager.ShowLoadings(false,false,10,null);
        }
    }

    private void HandSkillUpgradeResponse(MountSkillUpgradeResponse response)
    {
        if (OnSkillUpgradeEvent != null)
            OnSkillUpgradeEvent(response);
    }


    /// <summary>
    /// Dispatches on protocol.MessageId() and casts the protocol with as to the reply type for that
    /// id. The switch has one case per handled id, and unknown ids fall to default and do nothing.
    /// </summary>
    protected override void HandleOnRecvData(Talnenia.Net.Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            case (ushort)MessageIdentity.Identity.MOUNT_SPALL_INFO_NOTSIFY_CODE:
                {
                    // Full spall snapshot: each (splitId, splitNum) pair overwrites that id's
                    // count in the role data. No event is raised and the loading indicator is not
                    // touched.
                    MountSpallInfoNotify responce = protocol as MountSpallInfoNotify;
                    int len = responce.spallList.Count();
                    for(int i=0;i<len;++i){
                        SpallInfo spall = responce.spallList[i];
                        int spallId = spall.splitId;
                        int spallNum = spall.splitNum;
                        RoleDataManager roleData = RoleDataManager.getInstance();
                        roleData.setMountSpallMap(spallId,spallNum);
                    }
                }
                break;

            case (ushort)MessageIdentity.Identity.MOUNT_REBIRTH_CODE:
                {
                    MountReBirthResponse responce = protocol as MountReBirthResponse;
                    int mId = responce.mountId;
                    RoleDataManager roleData = RoleDataManager.getInstance();
                    System.Collections.Generic.Dictionary<int, Mount> mMap = roleData.mountMap;
                    // A mount id that is not in mountMap skips every local update, but the event,
                    // the prompt and the loading call below still run.
                    if (mMap.ContainsKey(mId))
                    {

                        Mount mount = mMap[mId];
                        mount.setLv(responce.mountLv);
                        // Color is set before the riding check because GetMountEffectCity below
                        // reads the new color. For example, a rebirth to color 3 looks up the
                        // effect for color 3 rather than the old one.
                        mount.setColor(responce.color);
                        // Only the mount currently ridden makes the player re-ride: the
                        // character's mountsId is reassigned and Riding is called with the module,
                        // the effect string and both speeds.
                        if (mount.getIsAction())
                        {
                            GameData.Instance.m_Data_CharacterInfo.mountsId = mount.getMountId();
                            string effectcity = mount.getMountModule();
                            string avatarSe = GetMountEffectCity(mount.getMountId(), mount.getColor());
                            // GetMountSpeed and GetMountAnimateSpeed have no null check, so this
                            // branch needs the mount id to exist in ItemManager's mountMap.
                            float speed = GetMountSpeed(mount.getMountId());
                            float animateSpeed = GetMountAnimateSpeed(mount.getMountId());
                            RPlayerCell player = RegionAPI.GetPlayer();
                            player.Riding(effectcity, avatarSe, speed, animateSpeed);
                        }
                        // Star, cost and skills are written after the re-ride, so they are in
                        // place before the event fires below.
                        mount.setStar(responce.star);
                        mount.setCostNum(responce.costNum);
                        mount.setSkill(responce.skillMap);
                    }
                    HandMonutReBirthResponse(responce);

                    HerosPrompt.Prompt(responce.messageTip, null, null, false);
                    MFUIAlertManager.ShowLoadings(false, false, 10, null);
                    
                }
                break;

            case (ushort)MessageIdentity.Identity.MOUNT_SPALL_INFO_CHANGE_NOTSIFY_CODE:
                {
                    // For each changed spall, the count in the role data is updated first, then
                    // mountList is searched for a mount with that spall id. The inner break stops
                    // at the first match. For example, a notify {splitId 7, splitNum 12} sets 12
                    // on the first mount whose getSpallId() is 7 and on no later one.
                    MountSpallInfoChangeNotify notify = protocol as MountSpallInfoChangeNotify;
                    int len = notify.spallList.Count();
                    for(int i=0;i<len;++i){
                        SpallInfo spall = notify.spallList[i];
                        int spallId = spall.splitId;
                        int spallNum = spall.splitNum;
                        RoleDataManager roleData = RoleDataManager.getInstance();
                        roleData.setMountSpallMap(spallId,spallNum);
                        // RoleDataManager.getInstance() is called on every pass through the loop
                        // condition and body.
                        for (int j = 0; j < RoleDataManager.getInstance().mountList.Count; j++)
                        {
                            Mount mount = RoleDataManager.getInstance().mountList[j];
                            if (mount.getSpallId() == spall.splitId)
                            {
                                mount.setMountSpall(spall.splitNum);
                                break;
                            }
                        }
                    }
                    
                    HandSpallUpdateResponse(notify);
                }

                break;

            case (ushort)MessageIdentity.Identity.MOUNT_LIST_CODE:
                MountsListResponse mountListResponse = protocol as MountsListResponse;
                // Opt() selects the sub-result. Only MOUNT_LIST_OPT_GET changes data, and only
                // MOUNT_LIST_RET_UNKNOWN1 shows the tip. The loading indicator is turned off after
                // the inner switch for every Opt value.
                switch (mountListResponse.Opt())
                {
                    case (int)MessageErrorCode.MOUNT_LIST_OPT_GET:
                        {
                            RoleDataManager roleData = RoleDataManager.getInstance();
                            // mountList is rebuilt from scratch, but mountMap is not cleared. Each
                            // listed mount replaces or adds its own entry, and entries for ids
                            // missing from the new list stay in the map.
                            roleData.mountList.Clear();
                            for (int i = 0; i < mountListResponse.mountLists.Count; i++)
                            {
                                Mount mount = mountListResponse.mountLists[i];
                               
                                roleData.mountList.Add(mount);
                                System.Collections.Generic.Dictionary<int, Mount> mMap = roleData.mountMap;
                                if (mMap.ContainsKey(mount.getMountId()))
                                {
                                    mMap[mount.getMountId()] = mount;
                                }
                                else
                                {
                                    mMap.Add(mount.getMountId(), mount);
                                }
                            }
                            // Subscribers are notified only after both caches are filled, so they
                            // see the new list.
                            this.HandleEnterMountListResponse(mountListResponse);
                            break;
                        }
                    case (int)MessageErrorCode.MOUNT_LIST_RET_UNKNOWN1:
                        {
                            HerosPrompt.Prompt(mountListResponse.messageTip, null, null, false);
                        }
                        break;
                }
                MFUIAlertManager.ShowLoadings(false, false, 10, null);

                break;
            case (ushort)MessageIdentity.Identity.MOUNT_RIDE_CODE:
                MountRideResponse rideResponse = protocol as MountRideResponse;
                // Ride, upgrade, advanced and break replies share one pattern. The event fires
                // only for the _OPT_GET value, and any other Opt value, including _RET_UNKNOWN1,
                // fires nothing. The prompt and ShowLoadings(false, ...) run after the inner
                // switch for every Opt value.
                switch (rideResponse.Opt())
                {
                    case (int)MessageErrorCode.MOUNT_RIDE_OPT_GET:
                        {
                            HandMonutRideResponse(rideResponse);
                            break;
                        }
                    case (int)MessageErrorCode.MOUNT_RIDE_RET_UNKNOWN1:
                        {

                            break;
                        }
                }
                HerosPrompt.Prompt(rideResponse.messageTip, null, null, false);
                MFUIAlertManager.ShowLoadings(false, false, 10, null);

                break;

            case (ushort)MessageIdentity.Identity.MOUNT_UPGRADE_CODE:
                MountUpgradeResponse upgradeResponse = protocol as MountUpgradeResponse;
                switch (upgradeResponse.Opt())
                {
                    case (int)MessageErrorCode.MOUNT_UPGRADE_OPT_GET:
                        {
                            HandMonutUpgradeResponse(upgradeResponse);
                            break;
                        }
                    case (int)MessageErrorCode.MOUNT_UPGRADE_RET_UNKNOWN1:
                        {

                            break;
                        }
                }
                HerosPrompt.Prompt(upgradeResponse.messageTip, null, null, false);
                MFUIAlertManager.ShowLoadings(false, false, 10, null);

                break;
            case (ushort)MessageIdentity.Identity.MOUNT_ADVANCED_CODE:
                MountAdvancedResponse advancedResponse = protocol as MountAdvancedResponse;
                switch (advancedResponse.Opt())
                {
                    case (int)MessageErrorCode.MOUNT_ADVANCED_OPT_GET:
                        {
                            HandMonutAdvancedResponse(advancedResponse);
                            break;
                        }
                    case (int)MessageErrorCode.MOUNT_ADVANCED_RET_UNKNOWN1:
                        {

                            break;
                        }
                }
                HerosPrompt.Prompt(advancedResponse.messageTip, null, null, false);
                MFUIAlertManager.ShowLoadings(false, false, 10, null);

                break;

            case (ushort)MessageIdentity.Identity.MOUNT_BREAK_CODE:
                MountBreakResponse breakResponse = protocol as MountBreakResponse;
                switch (breakResponse.Opt())
                {
                    case (int)MessageErrorCode.MOUNT_BREAK_OPT_GET:
                        {
                            HandMountBreakResponse(breakResponse);
                            break;
                        }
                    case (int)MessageErrorCode.MOUNT_BREAK_RET_UNKNOWN1:
                        {

                            break;
                        }
                }
                HerosPrompt.Prompt(breakResponse.messageTip, null, null, false);
                MFUIAlertManager.ShowLoadings(false, false, 10, null);


                break;


            case (ushort)MessageIdentity.Identity.MOUNT_GET_CODE:
                {

                    MountGetResponse getResponse = protocol as MountGetResponse;
                    switch (getResponse.Opt())
                    {
                        // Opt() is compared with the MOUNT_BREAK_* constants here; the event fires
                        // only when it equals MOUNT_BREAK_OPT_GET.
                        case (int)MessageErrorCode.MOUNT_BREAK_OPT_GET:
                            {
                                HandleGetMountResponse(getResponse);
                                break;
                            }
                        case (int)MessageErrorCode.MOUNT_BREAK_RET_UNKNOWN1:
                            {

                                break;
                            }
                    }

                    HerosPrompt.Prompt(getResponse.messageTip, null, null, false);
                    MFUIAlertManager.ShowLoadings(false, false, 10, null);
                    break;
                }

            // Unlike the cases above, there is no Opt() check. The tip is shown before the event
            // fires, and the event fires for every reply.
            case (ushort)(MessageIdentity.Identity.MOUNT_SKILL_UPGRADE_CODE):
                {

                    MountSkillUpgradeResponse response = protocol as MountSkillUpgradeResponse;

                    HerosPrompt.Prompt(response.messageTip, null, null, false);

                    HandSkillUpgradeResponse(response);

                    MFUIAlertManager.ShowLoadings(false, false, 10, null);
                    break;
                }
            default:
                break;
        }
    }
    /// <summary>
    /// Returns null for an id missing from ItemManager's mountMap. GetMountEffectCity checks for
    /// this, while GetMountSpeed and GetMountAnimateSpeed do not.
    /// </summary>
    public MountCsv getMountInfoById(int mountId)
    {

        ADictionary<int, MountCsv> mountCsvMap = ItemManager.getInstance.mountMap;
        if (mountCsvMap.ContainsKey(mountId))
        {
            return mountCsvMap[mountId];
        }

        return null;
    }

    /// <summary>
    /// Two-step lookup: color → avatar id in the mount row's mountEffectCityMap, then avatar id →
    /// avataSeList in ItemManager's avataSeMap. For example, if color 3 maps to 5002, the result is
    /// avataSeMap[5002].avataSeList. A missing mount row, color or avatar id each gives an empty
    /// string, never null.
    /// </summary>
    public string GetMountEffectCity(int mountId, int color)
    {
        string avatar = string.Empty;

        MountCsv mount = this.getMountInfoById(mountId);

        if (mount != null)
        {
            if (mount.mountEffectCityMap.ContainsKey(color))
            {
                int avataId = mount.mountEffectCityMap[color];
                ADictionary<int, AvataSeCsv> dict = ItemManager.getInstance.avataSeMap;

                if (dict.ContainsKey(avataId))
                {

                    avatar = dict[avataId].avataSeList;

                }
                else
                {
                    avatar = "";
                }
            }

            else
            {
                avatar = "";
            }
        }
        else
        {
            avatar = "";
        }

        return avatar;
    }



    public float GetMountSpeed(int mountId)
    {
        MountCsv mount = this.getMountInfoById(mountId);

        // Reads mountSpeed directly from the row returned by getMountInfoById, so the caller must
        // pass an id that exists in the table.
        return mount.mountSpeed;
    }

    public float GetMountAnimateSpeed(int mountId)
    {
        MountCsv mount = this.getMountInfoById(mountId);
        // Same precondition as GetMountSpeed: the mount id must exist in the table.
        return mount.mountPlayrate;
    }

    public bool CanGetFirstMount
    {
        get { return mIsCanGetFirstMount; }
        set { mIsCanGetFirstMount = value; }
    }

    protected override void Dispose()
    {
        // The cached spall counts are cleared before base disposal, so nothing from this session's
        // spall notifies remains in RoleDataManager.
        RoleDataManager.getInstance().clearMountSpallMap();
        base.Dispose();
    }
}

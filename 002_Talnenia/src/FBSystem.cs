/*
 * Drives the client flow for FB instance screens. An entry point (a main-city click, a
 * FeedBackSystem link or another panel) fills a FromFBPanel, and HandleFromPanelOpenFB stores its
 * ids and requests the list. Later clicks send description, enter, SD and star-award requests
 * through NetModule.SendProtocol. Each request shows a loading indicator, and each
 * Handle...Response method hides it, then either updates the shared state and raises a
 * parameterless event or shows the server's error text. m_CurrentFBID and m_FBType carry the
 * selection between calls, so a list response and a selection must come before fight, SD or award
 * calls.
 */
using System;
using System.Collections.Generic;
using CommonUI.Node;
using UnityEngine;

public class FBSystem : GameSystemBase, IFeedBack
{
    private const   float           REMAINRATE              = 1.0F;
    private const   int             MINPRESECOND            = 60;
    private const   int             OPENCOMMONFBNEEDNUM     = 3;
    private         float           m_NextRate              = 0.0f;
    private         short           m_CurrentFBBigId        = 0;
    /// <summary>
    /// True only when the latest successful list holds exactly one small entry;
    /// HandleFBListResponse resets it to false before checking again.
    /// </summary>
    private         bool            isSwitch                = false;

    /// <summary>
    /// List type in use, sent with most later requests; HandleFBListResponse,
    /// HandleFromPanelOpenFB, RequestEnterFB, PopupSD and the CurrentSDFBType setter all overwrite
    /// it.
    /// </summary>
    private         byte            m_FBType                = 1;
    /// <summary>
    /// Stays E_MAXPANEL until HandleFromPanelOpenFB records which panel started the flow.
    /// </summary>
    private			FROMFBPANEL_TYPE	m_CurrentFromPanel 	= FROMFBPANEL_TYPE.E_MAXPANEL;
    /// <summary>
    /// Selected small-entry id, written by PopupFB, PopupSD and RequestEnterFB and read by the
    /// fight, SD and GetCurrentFBSmallItemInfo paths.
    /// </summary>
    private			int				m_CurrentFBID			= 0;
    private			short			m_CurrentSDIndex		= 0;
    private 		int 			m_FromFBSmallId 		= 0;
    private         int             m_GateWayId                  = 0;
    private         Talnenia.Net.AwardItem m_AwardItem                = null;
    /// <summary>
    /// Award entry from the last HandleClickAwardRevice call; GetAwardItem matches the award list
    /// against its starLevel when the server confirms.
    /// </summary>
    private         Talnenia.Net.AwardItem mAwardItem                 = null;
    private         byte            mAwardState             = 255;
    public FBData m_Data_FBData = new FBData();

    /// <summary>
    /// Set by HandleFromPanelOpenFB when a list request goes out; HandleFBListResponse clears it on
    /// any reply, success or error, through GameSystem's FB system.
    /// </summary>
    public bool bIsLockFB = false;
    
    #region FBProtocol
    
    /// <summary>
    /// Panels read these fields after the matching event fires; HandleOnDisconnect replaces them
    /// with new objects and Dispose sets most of them to null.
    /// </summary>
    public Talnenia.Net.EnterFBResponse               m_EnterFBResponse           = new Talnenia.Net.EnterFBResponse();
    public Talnenia.Net.FBListResponse                m_FBListResponse            = new Talnenia.Net.FBListResponse();
    public Talnenia.Net.FBDescriptionResponse         m_FBDescriptionResponse     = new Talnenia.Net.FBDescriptionResponse();
    public Talnenia.Net.FBSDResponse                  m_FBSDResponse              = new Talnenia.Net.FBSDResponse();
    public Talnenia.Net.FBSDResultResponse            m_FBSDResultResponse        = new Talnenia.Net.FBSDResultResponse();
    public Talnenia.Net.FBSmallListInfo               m_FBSmallListInfo           = new Talnenia.Net.FBSmallListInfo();
    public Talnenia.Net.FBSmallListInfo               m_PreFBSmallListInfo        = new Talnenia.Net.FBSmallListInfo();
    public Talnenia.Net.FBStarAwardResponse           m_FBStarAwardResponse       = new Talnenia.Net.FBStarAwardResponse ();
    public Talnenia.Net.FBAwardListResponse           m_FBAwardListResponse       = new Talnenia.Net.FBAwardListResponse();

    /// <summary>
    /// No event passes data, so subscribers must read the public response fields themselves.
    /// </summary>
    public delegate 	void RecvOnFBListResponse();
    public event 		RecvOnFBListResponse				OnFBListResponse;

    public delegate 	void RecvOnFBDescriptionResponse();
    public event 		RecvOnFBDescriptionResponse			OnFBDescriptionResponse;

    public delegate 	void RecvOnFBAwardListResponse();
    public event 		RecvOnFBAwardListResponse			OnFBAwardListResponse;

    public delegate 	void RecvOnFBStarAwardResponse();
    public event 		RecvOnFBStarAwardResponse			OnFBStarAwardResponse;

    public delegate 	void RecvOnFBSDResponse();
    public event 		RecvOnFBSDResponse					OnFBSDResponse;

    public delegate 	void RecvOnFBSDResultResponse();
    public event 		RecvOnFBSDResultResponse			OnFBSDResultResponse;
    
    #endregion
    #region properties
    public short CurrentFBBigId
    {
        get { return m_CurrentFBBigId; }
    }

    public int CurrentSDHight
    {
        get;
        set;
    }
    
    public short CurrentFBSDCount
    {
        get;
        set;
    }

    

    #endregion    
	public override void Init ()
	{
		base.Init ();
        AddFB();
        
	}
    /// <summary>
    /// Swapping in empty objects, not null, lets panels still read these fields after a disconnect
    /// without null checks.
    /// </summary>
    protected override void HandleOnDisconnect()
    {
        base.HandleOnDisconnect();
        m_Data_FBData               = new FBData();
        m_EnterFBResponse           = new Talnenia.Net.EnterFBResponse();
        m_FBListResponse            = new Talnenia.Net.FBListResponse();
        m_FBDescriptionResponse     = new Talnenia.Net.FBDescriptionResponse();
        m_FBSDResponse              = new Talnenia.Net.FBSDResponse();
        m_FBSDResultResponse        = new Talnenia.Net.FBSDResultResponse();
        m_FBSmallListInfo           = new Talnenia.Net.FBSmallListInfo();
        m_PreFBSmallListInfo        = new Talnenia.Net.FBSmallListInfo();
        m_FBStarAwardResponse       = new Talnenia.Net.FBStarAwardResponse ();
        m_FBAwardListResponse       = new Talnenia.Net.FBAwardListResponse();
    }
    protected override void HandleOnRecvData(Talnenia.Net.Protocol protocol)
    {

    }
    /// <summary>
    /// Clearing the events drops every subscriber, and the FeedBackSystem removal undoes the AddFB
    /// registration made in Init.
    /// </summary>
    protected override void Dispose ()
	{
		CurrentGoodItemBase = null;
		m_FBListResponse = null;
		m_FBDescriptionResponse = null;
		m_FBSDResponse = null;
		m_FBSDResultResponse = null;
		m_FBSmallListInfo = null;
		m_PreFBSmallListInfo = null;
		m_FBStarAwardResponse = null;
		m_FBAwardListResponse = null;

	    OnFBListResponse = null;
	    OnFBDescriptionResponse = null;
	    OnFBAwardListResponse = null;
	    OnFBStarAwardResponse = null;
	    OnFBSDResponse = null;
	    OnFBSDResultResponse = null;
        FeedBackSystem.Remove(FeedBackSystem.FeedBackSysType.Common);
	    base.Dispose ();
	}

	public override uint GetSysID()
	{
		return MFUIMgr.GetUIData (MFUIConstant.UI_ID_FBPanel).SysId;
	}

    /// <summary>
    /// Opens the FB panel regardless of data and returns MFUIMgr's result.
    /// </summary>
    public override bool Open(UIData data, ref string errorcode)
    {
        uint uiId = data.ToFullId();
        return MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_FBPanel);
    }


    

    public bool IsSwitch
    {
        get { return isSwitch; }
        set { isSwitch = value; }
    }


#region HandleFBProtocolResponse
    /// <summary>
    /// Runs for a list reply: on success it shifts the current small list into
    /// m_PreFBSmallListInfo, records the new one, stores the list in m_Data_FBData under its type
    /// and raises OnFBListResponse; on error it shows the server text briefly.
    /// </summary>
    private void HandleFBListResponse(Talnenia.Net.FBListResponse response)
	{
        MFUIAlertManager.ShowLoadings(false, false, 10.0F, null);
        GameSystem.GetInstance().GetFBSystem().bIsLockFB = false;
        switch(response.Opt())
		{
		case (byte)Talnenia.Net.EMFBOpt.EF_SUCCEED:

		{
		    m_FBType = response.fbbigItemInfo.type;
			// The page check and the new small list come from the stored m_FBListResponse field,
			// not from the argument; a count of zero or less alerts and stops before any state
			// beyond m_FBType changes.
			if(m_FBListResponse.pageNum <= 0)
			{
				MFUIAlertManager.Instance.ShowAlert ("error", "pageNum  eq 0 !!!", TextConstant.GetValue (TextConstantName.BTN_COMFIRM));
				return;
			}
		    isSwitch = false;
		    m_PreFBSmallListInfo = m_FBSmallListInfo;
			m_FBSmallListInfo = m_FBListResponse.fbsmalllistinfo;
		    if (m_FBSmallListInfo.size == 1)
		    {
		        isSwitch = true;
		    }
			m_Data_FBData.AddFBListByType(m_FBListResponse.fbbigItemInfo.type,m_FBListResponse);
			if(OnFBListResponse != null)
			{
				OnFBListResponse();
			}

		}
		break;

		case (byte)Talnenia.Net.EMFBOpt.EF_ERROR:
				{
					MFUIAlertManager.Instance.ShowNotifyView (response.error, 2.0F, null);
				}
			break;
		}

	}

	private void HandleFBDescriptionResponse(Talnenia.Net.FBDescriptionResponse response)
	{
        MFUIAlertManager.ShowLoadings(false, false, 10.0F, null);
        if(response.Success)
			{
                if (OnFBDescriptionResponse != null)
				{
					OnFBDescriptionResponse();
				}
			}
			else
			{
				MFUIAlertManager.Instance.ShowAlert ("", response.error, TextConstant.GetValue (TextConstantName.BTN_COMFIRM));
			}
	}


	/// <summary>
	/// Only failure codes are handled; a success code, or any code not listed, just hides the
	/// loading indicator.
	/// </summary>
	private void HandleFBEnterFBResponse(Talnenia.Net.EnterFBResponse response)
	{
        MFUIAlertManager.ShowLoadings(false, false, 10.0F, null);
        switch (response.Opt())
		{
		case (byte)Talnenia.Net.EMFBOpt.EF_REACHMAX:
		case (byte)Talnenia.Net.EMFBOpt.EF_TIMESNOENOUGH:
		case (byte)Talnenia.Net.EMFBOpt.EF_ERROR:

			{
				MFUIAlertManager.Instance.ShowAlert ("", response.error, TextConstant.GetValue (TextConstantName.BTN_COMFIRM));
			}
			break;
		}
	}
	private void HandleFBSDResponse(Talnenia.Net.FBSDResponse response)
	{
        MFUIAlertManager.ShowLoadings(false, false, 10.0F, null);
        switch (response.Opt())
		{
		case (byte)Talnenia.Net.EMFBOpt.EF_SUCCEED:


            Debuger.Log("[FBsystem][HandleFBSDResponse] start");

            if(OnFBSDResponse != null)
            {
                OnFBSDResponse();
            }
            Debuger.Log("[FBsystem][HandleFBSDResponse] end");
			break;
            
		case (byte)Talnenia.Net.EMFBOpt.EF_TIMESNOENOUGH:
		case (byte)Talnenia.Net.EMFBOpt.EF_ERROR:
			{
                MFUIAlertManager.Instance.ShowAlert("", response.error, TextConstant.GetValue(TextConstantName.BTN_COMFIRM));     
				break;
			}
        // For item or money limits the alert gets an OK handler, HandleOkFBSDShop, which resends
        // the same SD request.
        case (byte)Talnenia.Net.EMFBOpt.EF_LIMITITEM:
        case (byte)Talnenia.Net.EMFBOpt.EF_LIMITMONEY:
			{
                MFUIAlertManager.Instance.ShowAlert("", response.error, TextConstant.GetValue(TextConstantName.BTN_COMFIRM), new MFAlertEventHandler(HandleOkFBSDShop), TextConstant.GetValue(TextConstantName.BTN_CANCEL));
                break;
			}
		}
	}

	/// <summary>
	/// Opens the FB panel first, then raises OnFBAwardListResponse, with no check of the reply's
	/// outcome.
	/// </summary>
	private void HandleFBAwardListResponse(Talnenia.Net.FBAwardListResponse response)
	{
        MFUIAlertManager.ShowLoadings(false, false, 10.0F, null);
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_FBPanel);
        if(OnFBAwardListResponse != null)
		{
			OnFBAwardListResponse();
		}

	}

	/// <summary>
	/// Marks the first award-list entry whose starLevel equals mAwardItem's as received and stops;
	/// mAwardItem must already be set by HandleClickAwardRevice, and with no match nothing changes.
	/// </summary>
	private void GetAwardItem()
	{
		foreach(Talnenia.Net.AwardItem it in GameSystem.GetInstance().GetFBSystem().m_FBAwardListResponse.awardlist)
		{
			if(it.starLevel == mAwardItem.starLevel)
			{
				it.state = (byte)Talnenia.Net.EMFBStarState.EFS_RECEIVE;
				
				return;
			}
		}
	}
    
	/// <summary>
	/// Repeat and error codes only alert; success updates the local award state through
	/// GetAwardItem before raising the event, so subscribers see the new state.
	/// </summary>
	private void HandleFBStarAwardResponse(Talnenia.Net.FBStarAwardResponse response)
	{
        MFUIAlertManager.ShowLoadings(false, false, 10.0F, null);
        switch (response.Opt())
		{
		case (byte)Talnenia.Net.EMFBOpt.EF_ERROR:
		case (byte)Talnenia.Net.EMFBOpt.EF_REPEAT:
			{
				MFUIAlertManager.Instance.ShowAlert ("", response.error, TextConstant.GetValue (TextConstantName.BTN_COMFIRM));
			}
			break;
		case (byte)Talnenia.Net.EMFBOpt.EF_SUCCEED:
			{
				GetAwardItem ();
                if(OnFBStarAwardResponse != null)
				{
					OnFBStarAwardResponse();
				}
			}
			break;
		}
	}
	
	private void HandleFBSDResultResponse(Talnenia.Net.FBSDResultResponse response)
	{
        MFUIAlertManager.ShowLoadings(false, false, 10.0F, null);

        switch (response.Opt())
		{
		case (byte)Talnenia.Net.EMFBOpt.EF_SUCCEED:
			{
                if(OnFBSDResultResponse != null)
                {
                    OnFBSDResultResponse();
                }
			}
			break;
        case (byte)Talnenia.Net.EMFBOpt.EF_ERROR:
            {
                // This reply type reports its failure text in errorMsg, not error.
                MFUIAlertManager.Instance.ShowAlert("", response.errorMsg, TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null, TextConstant.GetValue(TextConstantName.BTN_CANCEL));
			}
			break;
		}
	}
#endregion	
	
#region Request
	
	/// <summary>
	/// The only request with a timeout callback: after 15 seconds without a reply the indicator
	/// calls HandleFBListTimesUpcallBack.
	/// </summary>
	private void RequestFBList(short id,byte type,int gatewayId)
	{
		MFUIAlertManager.ShowLoadings (true, true, 15.0f, HandleFBListTimesUpcallBack);
		
		Talnenia.Net.NetModule.SendProtocol (new Talnenia.Net.FBListRequest ()
		                                   {
			defaultId = id,
			type = type,
		    gatewayId = gatewayId,
		});
	}
	
	private void RequestFBDescription(int did,byte fbtype)
	{
        MFUIAlertManager.ShowLoadings(true, false, 10.0f);
		
		Talnenia.Net.NetModule.SendProtocol (new Talnenia.Net.FBDescriptionRequest ()
		                                   {
			did = did,type = fbtype
		});
	}
	
	/// <summary>
	/// Records the id and type before sending so later calls and handlers use this selection.
	/// </summary>
	private void RequestEnterFB(int did,byte type)
	{
        m_CurrentFBID = did;
        m_FBType = type;
        MFUIAlertManager.ShowLoadings(true, false, 10.0f);
		
		
		Talnenia.Net.NetModule.SendProtocol (new Talnenia.Net.EnterFBRequest ()
		                                   {
			did 	= did,
			type 	= type
		});
	}
	
	private void RequestFBSDDetail(int id,byte type)
	{
        MFUIAlertManager.ShowLoadings(true, false, 10.0f);
		
		
		
		
		Talnenia.Net.NetModule.SendProtocol (new Talnenia.Net.FBSDResultRequest ()
		                                   {
			did = id,type = type
		});
	}

	
	
	public void RequestSD(int fbid,short sdCount,byte type)
	{
        MFUIAlertManager.ShowLoadings(true, false, 10.0f);
		
		Talnenia.Net.NetModule.SendProtocol (new Talnenia.Net.FBSDRequest ()
		                                   {
			fbid = fbid,
			sdCount = sdCount,
			type = type,
		});
	}
	private void RequestStarAwardFB(short pdid,short starlevel,byte type)
	{
        MFUIAlertManager.ShowLoadings(true, false, 10.0f);
		
		Talnenia.Net.NetModule.SendProtocol (new Talnenia.Net.FBStarAwardRequest ()
		                                   {
			pdid = pdid,
			starlevel = starlevel,
			type = type
		});
	}
	
	public void RequestFBAwardList(short pdid,byte type)
	{
        MFUIAlertManager.ShowLoadings(true, false, 10.0f);
		
		Talnenia.Net.NetModule.SendProtocol (new Talnenia.Net.FBAwardListRequest ()
		                                   {
			parentDid = pdid,type = type
		});
	}

    /// <summary>
    /// Returns the first entry in the current small list whose did equals m_CurrentFBID, or null
    /// when none matches.
    /// </summary>
    public Talnenia.Net.FBSmallItemInfo GetCurrentFBSmallItemInfo()
    {
        Talnenia.Net.FBSmallListInfo  info = m_FBSmallListInfo;

        foreach(Talnenia.Net.FBSmallItemInfo it in info.fbsmallItemlist)
        {
            if(it.did == m_CurrentFBID)
            {
                return it;
            }
        }

        return null;
        
    }


#endregion

#region properties
	public short CurrentSDIndex
	{
		get { return m_CurrentSDIndex; }
		set { m_CurrentSDIndex = value;}
	}
	public byte CurrentSDFBType
	{
		get { return m_FBType; }
		set { m_FBType = value; }
	}
	public FROMFBPANEL_TYPE CurrentFromPanel
	{
		get { return m_CurrentFromPanel; }
	}

	public int CurrentFromFBSmallId
	{
		get {return m_FromFBSmallId; }
	}
	public Talnenia.Net.AwardItem CurrentClickAwardItem
	{
		get { return m_AwardItem; }
	}
#endregion properties   
#region Handles	
	/// <summary>
	/// Entry point for every way of opening the list: it locks, stores the source panel's ids and
	/// sends the list request with the stored big id, type and gateway id.
	/// </summary>
	public void HandleFromPanelOpenFB(FromFBPanel fromFBpanel)
	{
        bIsLockFB = true;
        m_CurrentFBBigId = fromFBpanel.BigId;
        m_FBType = fromFBpanel.Fbtype;
        m_CurrentFromPanel = fromFBpanel.FromPanel;
        m_FromFBSmallId = fromFBpanel.SmallId;
        m_GateWayId = fromFBpanel.GateWayId;
        RequestFBList(m_CurrentFBBigId, m_FBType, m_GateWayId);
	}

	/// <summary>
	/// Resets only the source small id; the big id, type, gateway and source panel are kept.
	/// </summary>
	public void ClearFromPanelData()
	{
		m_FromFBSmallId = 0;
	}

    public void HandleOpenAwardInfo(Talnenia.Net.AwardItem item)
	{	   
		HandleClickAwardRevice (item);
	}

	private void PopupFB(int id)
	{
		m_CurrentFBID = id;
		RequestFBDescription(id, m_FBType);
	}

	private void PopupSD(int id, byte type)
	{
		m_CurrentFBID = id;
		m_FBType = type;
		RequestFBSDDetail(m_CurrentFBID, m_FBType);
	}

	/// <summary>
	/// Starts the flow from the main city with VIP type and zero big, small and gateway ids.
	/// </summary>
	public void HandleClickDungeonInstance()
	{
        Debuger.Log("[CG][FBSystem][HandleClickDungeonInstance] start");
		FromFBPanel fromFBpanel = new FromFBPanel ();
		
		
		fromFBpanel.BigId 		= 0;
		fromFBpanel.SmallId 	= 0;
		fromFBpanel.Fbtype 		= (byte)Talnenia.Net.EMFBType.EFT_VIP;
		fromFBpanel.FromPanel 	= FROMFBPANEL_TYPE.E_MIANCITYPANEL;
        fromFBpanel.GateWayId = 0;
		
		
		HandleFromPanelOpenFB (fromFBpanel);



        Debuger.Log("[CG][FBSystem][HandleClickDungeonInstance]defaultId = "+fromFBpanel.SmallId+
                                                               "\t\t type = " + fromFBpanel.Fbtype + 
                                                               "\t\t gatewayId ="+fromFBpanel.GateWayId);

        Debuger.Log("[CG][FBSystem][HandleClickDungeonInstance] end");
		
	}

	public Talnenia.Net.AwardItem CurrentAwardRevieceItem
	{
		get { return mAwardItem; }
	}
    public byte CurrentAwardState
    {
		get { return mAwardState; }
		set { mAwardState = value; }
	}//if equal 255 it is not used

    /// <summary>
    /// Keeps the clicked item and its current state, then requests the star award using pdid and
    /// type from the last list response.
    /// </summary>
    public void HandleClickAwardRevice (Talnenia.Net.AwardItem item)
	{
		mAwardItem = item;
		mAwardState = item.state;
		Talnenia.Net.FBListResponse info = m_FBListResponse;
		RequestStarAwardFB (info.fbbigItemInfo.pdid,item.starLevel,info.fbbigItemInfo.type);
	}
	/// <summary>
	/// Blocks an SD count of zero or less with an alert; otherwise sends it for the current
	/// selection.
	/// </summary>
	public void HandleClickSDStart()
	{
		//判断SD值是否等于0
		if(CurrentSDIndex <= 0)
		{
			MFUIAlertManager.Instance.ShowAlert ("", TextConstant.GetValue (TextConstantName.FBSD_NOTZERO), TextConstant.GetValue (TextConstantName.BTN_COMFIRM));

			return;
		}

		RequestSD(m_CurrentFBID,CurrentSDIndex, CurrentSDFBType);
	}
	/// <summary>
	/// Calls m_Data_FBData.InitData with the current type, the list's pdid and the selected id
	/// before sending the enter request.
	/// </summary>
	public void HandleClickPopupFight()
	{

        short pdid = m_FBListResponse.fbbigItemInfo.pdid;
        m_Data_FBData.InitData(m_FBType, pdid, m_CurrentFBID);
		RequestEnterFB(m_CurrentFBID , m_FBType);
	}
	/// <summary>
	/// Does nothing when the current selection is not in the current small list.
	/// </summary>
	public void HandleClickPopupSD()
	{
		Talnenia.Net.FBSmallItemInfo smallItemInfo = GameSystem.GetInstance ().GetFBSystem().GetCurrentFBSmallItemInfo ();
		if (smallItemInfo == null)
		{
			return;
		}

		PopupSD(smallItemInfo.did , m_FBType);
	}
	/// <summary>
	/// Opens the description only for an id in the current small list; unknown ids are ignored.
	/// </summary>
	public void HandleClickSelectSmallItem(int id)
	{
		Talnenia.Net.FBSmallListInfo info = m_FBSmallListInfo;
		for(int i = 0 ;i < info.fbsmallItemlist.Count; i++)
		{
			Talnenia.Net.FBSmallItemInfo item = info.fbsmallItemlist[i];
			if(item.did == id)
			{
				PopupFB(id);
				return;
			}

		}
	}
	/// <summary>
	/// Divides the character's vit by the per-run needVit from the last SD result reply; the cast
	/// to short drops any fraction, so vit 25 and needVit 6 give 4.
	/// </summary>
	public short GetMaxFBSD()
	{
		short maxSd = (short)(GameData.Instance.m_Data_CharacterInfo.vit / m_FBSDResultResponse.needVit );
		
		
		return maxSd;
	}

    /// <summary>
    /// OK handler for the limit alert: resends the SD request with the current id, count and type.
    /// </summary>
    private void HandleOkFBSDShop(MFUIAlertViewNew sender)
    {
        RequestSD(m_CurrentFBID, CurrentSDIndex, CurrentSDFBType);
    }

   

#endregion
    
    
    public void AddFB()
    {
        FeedBackSystem.Add(FeedBackSystem.FeedBackSysType.Common,this);
    }

    public FeedBackSystem.FeedBackSysType FBT
    {
            get{return FeedBackSystem.FeedBackSysType.Common;}
    }


    /// <summary>
    /// Needs at least three entries: gateway id, big id and FB type, in that order. For example,
    /// "5", "12", "2" opens list type 2 of big id 12 on gateway 5 with the strengthen panel as
    /// source. Non-numeric or out-of-range text makes Convert throw.
    /// </summary>
    public bool Open(FeedBackSystem.FeedBackSysType type, List<string> parmList)
    {
        if (parmList.Count < OPENCOMMONFBNEEDNUM)
        {
             return false;
        }

        FromFBPanel fromFBpanel = new FromFBPanel();
        fromFBpanel.GateWayId   = System.Convert.ToInt16(parmList[0]);
        fromFBpanel.BigId       = System.Convert.ToInt16(parmList[1]);
        fromFBpanel.Fbtype      = System.Convert.ToByte(parmList[2]);
        fromFBpanel.SmallId     = 0;
        fromFBpanel.FromPanel   = FROMFBPANEL_TYPE.E_STRENGTHENPANEL;

        HandleFromPanelOpenFB(fromFBpanel);

        return true;
    }


    /// <summary>
    /// Shown when the list request's 15-second loading timeout expires.
    /// </summary>
    private void HandleFBListTimesUpcallBack()
    {
        MFUIAlertManager.Instance.ShowAlert("FBSystem", "HandleFBListTimesUpcallBack","OK");
    }

	
	public GoodItemBase CurrentGoodItemBase
	{
		get;
		set;
	}
}

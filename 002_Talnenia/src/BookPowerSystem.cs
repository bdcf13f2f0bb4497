/*
 * Keeps book-power data from replies 4421 and 4419 and opens or restores the related panels. A
 * 4421 reply with type 1 turns each entry into a progress percent against the character level's
 * requirement and hands it to the equipment recommendation helper. A type 2 reply only sets a
 * flag, which OpenBookPowerMini consumes later. A 4419 reply replaces bookPowerMap and forwards
 * the whole response to enterBpInfoHandle. RestorePanel reads TargetData and LastOpenTab to reopen
 * the panel on the remembered tab.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;


public class BookPowerSystem : GameSystemBase
{
    public delegate void OnHandleBpInfo(BookPowerResponse protocol);

    /// <summary>
    /// Set when a 4421 reply has type 2 and cleared by the next OpenBookPowerMini call, so each
    /// such reply opens the mini panel at most once.
    /// </summary>
    bool isMini = false;

    public OnHandleBpInfo enterBpInfoHandle;

    public ADictionary<int, BookPowerData> bookPowerMap;

    public List<BookPowerMiniResponse.BookPowerMiniData> gameHelpId_List;

    public uint TargetData
    {
        get { return mTargetData; }
        set { mTargetData = value; }
    }
    uint mTargetData = 0;

    public uint LastOpenTab
    {
        get { return mlastOpenTab; }
        set { mlastOpenTab = value; }
    }

    public int LastIndex 
    {
        get { return mLastIndex; }
        set { mLastIndex = value; }
    }

    private uint mlastOpenTab = 0;
    private int mLastIndex = 0;

    public override void Init()
    {
        base.Init();
    }

    protected override void Dispose()
    {
        base.Dispose();
    }

    public override uint GetSysID() { return 212; }

    public override bool Open(UIData data, ref string errorcode)
    {
        uint fullId = data.ToFullId();

        bool openSuccess = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_BookPowerPanel);
        if (openSuccess)
        {
            MFUIBookPowerPanel panel = (MFUIBookPowerPanel)MFUIMgr.GetMFUI(MFUIConstant.UI_ID_BookPowerPanel);

            panel.OpenTab(data.TabId);
        }

        // The result is true whether or not the panel opened; the tab is selected only when it
        // did.
        return true;
    }

    public void OpenBookPowerMini()
    {
        if (isMini)
        {
            // The flag is cleared before the shortcut check, so a disabled shortcut also drops the
            // pending open.
            isMini = false;

            RegionUISystem regionSys = GameSystem.GetGameSystem<RegionUISystem>();
            OpenFunCsvCell cell = regionSys.GetCell("shortcut_resourceAccept");

            // A missing cell does not block opening; only a cell that is found and turned off
            // does.
            if (cell != null && !cell.IsTurnOn)
            {
                return;
            }

            MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_BookPowerMiniPanel);
        }
    }

    public void RestorePanel(uint uiid)
    {
        // Reopens the book-power panel when uiid equals a non-zero TargetData, or when both ids
        // map to the same non-zero SysId.
        if (uiid != MFUIConstant.UI_ID_BookPowerPanel)
        {
            bool isSameSys = false;
            if (uiid == TargetData && uiid!=0)
            {
                isSameSys = true;
            }
            else
            {
                UIData targetData = MFUIMgr.GetUIData(TargetData);
                UIData currentData = MFUIMgr.GetUIData(uiid);
                if (currentData.SysId == targetData.SysId && currentData.SysId!=0)
                {
                    isSameSys = true;
                }
            }
            if (isSameSys)
            {
                bool openSuccess = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_BookPowerPanel);
                // LastOpenTab is used once and then reset to 0; a value of 0 means no tab is
                // selected.
                if (openSuccess && LastOpenTab>0)
                {
                    MFUIBookPowerPanel panel = (MFUIBookPowerPanel)MFUIMgr.GetMFUI(MFUIConstant.UI_ID_BookPowerPanel);

                    panel.OpenTab(LastOpenTab);
                    LastOpenTab = 0;
                }
            }

            // TargetData is reset whether or not the panel reopened.
            TargetData = 0;
        }
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {
        //mini 战力书
        switch (protocol.MessageId())
        {
            case 4421:
                BookPowerMiniResponse miniRE = protocol as BookPowerMiniResponse;

                // Stores the response's own list object rather than a copy.
                gameHelpId_List = miniRE.gameHelpId_List;
                if (miniRE.type == 1)
                {
                    foreach (var item in miniRE.gameHelpId_List)
                    {
                        if (ItemManager.getInstance.gameHelpMap.ContainsKey(item.gameHelpId))
                        {
                            var ItemInfo = ItemManager.getInstance.gameHelpMap[item.gameHelpId];
                            
                            // bpNeedSys for the character's level is a ';'-separated list of
                            // 'systemId,needCP' pairs. For example, with "5,6000;7,9000" and
                            // ItemInfo.gameHelpId 7, the loop ends with needCP 9000.
                            string bpString = ItemManager.getInstance.bpNeedMap[GameData.Instance.m_Data_CharacterInfo.lvl].bpNeedSys;

                            string[] strArray = bpString.Split(';');

                            int systemID = 0;

                            int needCP = 0;

                            for (int ii = 0; ii < strArray.Length;ii++)
                            {
                                // needCP is reset for each pair and kept only on a match, so it
                                // ends at 0 when no pair matches.
                                needCP = 0;
                                int.TryParse(strArray[ii].Split(',')[0], out systemID);
                                
                                if (ItemInfo.gameHelpId == systemID)
                                {
                                    int.TryParse(strArray[ii].Split(',')[1], out needCP);
                                    break;
                                }
                            }
                            // For example, fightPoint 4500 against needCP 9000 gives 0.5. With no
                            // matching pair the percent is 0, which avoids dividing by zero.
                            var showPercent = needCP!=0?item.fightPoint/ (float)needCP:0;
                            var info = new GetNewStuffTipHelper.NewStrongerInfo() 
                            {
                                GameHelp = ItemInfo,
                                Percent = showPercent
                            };
                            GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().AddStronger(info);
                        }
                    }
                }
                else if (miniRE.type == 2)
                {
                    isMini = true;
                }
                // Hides the loading indicator, such as the one BookPowerRequest.toBytes shows.
                MFUIAlertManager.ShowLoadings(false, false, 10);
                break;

            case 4419:
                BookPowerResponse resL = (protocol as BookPowerResponse);
                
                bookPowerMap = resL.bookPowerDataMap;
                // The map is stored before the callback runs, so handlers can already read
                // bookPowerMap.
                if (enterBpInfoHandle!=null)
                {
                    enterBpInfoHandle(resL);
                }
                MFUIAlertManager.ShowLoadings(false, false, 10);
                break;
        }
    }

    public void openOPF(string id)
    {
        RichTextHtml.RichTextHtmlInstents.doOPFLink(id);
    }
}

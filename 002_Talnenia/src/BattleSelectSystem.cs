/*
 * Game system that fronts the PVE battle-select flow. It owns one BSS_PVE and forwards each
 * request to it while showing a loading overlay. HandleOnRecvData routes each incoming response by
 * message id to the matching BSS_PVE handler and then hides the overlay. Requests start from the
 * Open tabs, from the player idling at a gateway NPC on the region map, or from task calls. The
 * IsWating flag keeps map and task entries from overlapping until a chapter list arrives, the
 * NpcChapter loading times out, or the connection drops. The request packets write their fields in
 * declaration order; the response packets read a payload when Opt() is 0 and an error message when
 * it is 1.
 */
using System;
using System.Collections.Generic;
using CommonUI.Node;
using UnityEngine;
using Talnenia.Net;

public class BattleSelectSystem : GameSystemBase,IRegionCellHandler
{
    private BSS_Mgr mBSS;
    private BSS_PVE mBSS_PVE;
    /// <summary>
    /// True while a gateway or task chapter request is pending; GoGateWay and both TaskGateWay
    /// overloads check it.
    /// </summary>
    private bool IsWating;


    public BattleSelectSystem() {
        // Registered here and removed in Dispose so region cell events reach this system.
        RegionAPI.AddCellHandler(this);
    }
    
    public override void Init()
    {
        // mBSS_PVE stays null until Init runs; only the buy response case checks for that.
        mBSS_PVE = new BSS_PVE();
    }
    public void InitUI(MFUIBattleSelectPanel ui)
    {
        // Only PVE panels are wired, passing the panel to BSS_PVE before InitData so mUI is set
        // first; other select types are ignored.
        BattleSelectEnum.BattleSelectType type = ui.SelectType;
        switch (type)
        {
            case BattleSelectEnum.BattleSelectType.PVE:
                mBSS_PVE.InitUI(ui as MFUIBattleSelect_PVE);
                mBSS_PVE.InitData();
                break;
        }
    }

    protected override void Update()
    {

    }

    protected override void Dispose()
    {
        // Unregisters the region cell handler added in the constructor before the base cleanup.
        RegionAPI.RemoveCellHandler(this);
        base.Dispose();
    }

    public override uint GetSysID()
    {
        return 888;
    }

    public override bool Open(UIData data, ref string errorcode)
    {
        // Userdata must be an OpenFunCsvCell or the cast throws. Tab 0 opens the NPC's chapter
        // list, and tabs 1 and 2 jump to the current PuTong or JingYing chapter. Any other tab
        // sends nothing yet still returns true.
        OpenFunCsvCell cell = (OpenFunCsvCell)data.Userdata;
        if (data.TabId == 0)
        {
            RequestNpcChapter(cell.openFunNpcID, 0, 0, BSD_PVE_Enum.LevelType.PuTong);
        }
        else if (data.TabId == 1)
        {
            RequestMaxChapter(cell.openFunNpcID, BSD_PVE_Enum.LevelType.PuTong);
        }
        else if (data.TabId == 2)
        {
            RequestMaxChapter(cell.openFunNpcID, BSD_PVE_Enum.LevelType.JingYing);
        }
        return true;
    }

    public void RequestMaxChapter(int id, BSD_PVE_Enum.LevelType type = BSD_PVE_Enum.LevelType.PuTong)
    {
        mBSS_PVE.RequestMaxChapter(id,type);
        // No time-out callback is passed here, unlike RequestNpcChapter, so IsWating set by
        // TaskGateWay(npcId, type) is cleared only by a chapter list response or a disconnect.
        MFUIAlertManager.ShowLoadings(true, false, 10.0f);
    }

    public void RequestNpcChapter(int id, int chapterId = 0, int levelId = 0, BSD_PVE_Enum.LevelType type = BSD_PVE_Enum.LevelType.PuTong)
    {
        mBSS_PVE.RequestNpcChapter(id, chapterId, levelId, type);
        // The time-out callback clears IsWating, so gateway and task entries work again if no
        // chapter list comes back.
        MFUIAlertManager.ShowLoadings(true, false, 10.0f,new MFUILoadingTimesUp(RequestNpcChapterCallBack));
    }

    private void RequestNpcChapterCallBack()
    {
        IsWating = false;
    }

    public void RequestLevelList(int id,BSD_PVE_Enum.LevelType type = BSD_PVE_Enum.LevelType.PuTong)
    {
        mBSS_PVE.RequestLevelList(id,type);
        MFUIAlertManager.ShowLoadings(true, false, 10.0f);
    }

    public void RequestLevelInfo(int chapter,int level)
    {
        mBSS_PVE.RequestLevelInfo(chapter, level);
        MFUIAlertManager.ShowLoadings(true, false, 10.0f);
    }

    public void RequestLevelIn(int chapter,int level)
    {
        // BSS_PVE remembers this chapter and level so an exit-match prompt can resend the entry.
        mBSS_PVE.RequestLevelIn(chapter, level);
        MFUIAlertManager.ShowLoadings(true, false, 10.0f);
    }

    public void RequestDoStar(int chapter, byte type, short star)
    {
        mBSS_PVE.RequestDoStar(chapter, type, star);
        MFUIAlertManager.ShowLoadings(true, false, 10.0f);
    }

    public void RequestSweep(int chapter, int level, short num)
    {
        mBSS_PVE.RequestSweep(chapter, level, num);
        MFUIAlertManager.ShowLoadings(true, false, 10.0f);
    }

    public void RequestBuy(int chapter, int level)
    {
        mBSS_PVE.RequestBuy(chapter, level);
        MFUIAlertManager.ShowLoadings(true, false, 10.0f);
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {
        // Each case id equals the MessageId of the response class it casts to; an id with no case
        // is ignored. Each handler runs before the overlay is hidden, so a handler that shows its
        // own loading is closed right after.
        switch (protocol.MessageId())
        {
            case 8449:
                // Only the chapter list clears IsWating, since every gateway and task request ends
                // in one.
                mBSS_PVE.HandleChapterList((BSS_PVE_Response_ChapterList)protocol);
                MFUIAlertManager.ShowLoadings(false, false, 10.0f);
                IsWating = false;
                break;
            case 8451:
                mBSS_PVE.HandleLevelList((BSS_PVE_Response_LevelList)protocol);
                MFUIAlertManager.ShowLoadings(false, false, 10.0f);
                break;
            case 8455:
                mBSS_PVE.HanderLevelInfo((BSS_PVE_Response_LevelInfo)protocol);
                MFUIAlertManager.ShowLoadings(false, false, 10.0f);
                break;
            case 8453:
                mBSS_PVE.HanderLevelIn((BSS_PVE_Response_LevelIn)protocol);
                MFUIAlertManager.ShowLoadings(false, false, 10.0f);
                break;

            case 8465:
                mBSS_PVE.HanderStarState((BSS_PVE_Response_BaoXiang)protocol);
                MFUIAlertManager.ShowLoadings(false, false, 10.0f);
                break;
            case 8467:
                mBSS_PVE.HanderDoStar((BSS_PVE_Response_DoStar)protocol);
                MFUIAlertManager.ShowLoadings(false, false, 10.0f);
                break;
            case 8457:
                mBSS_PVE.HanderSweep((BSS_PVE_Response_Sweep)protocol);
                MFUIAlertManager.ShowLoadings(false, false, 10.0f);
                break;
            case 8469:
                // Guards against a buy response arriving before Init created mBSS_PVE; the overlay
                // is hidden either way.
                if (mBSS_PVE != null)
                {
                    mBSS_PVE.HanderBuy((BSS_PVE_Response_Buy)protocol);
                }
                MFUIAlertManager.ShowLoadings(false, false, 10.0f);
                break;
        }
        
    }
    protected override void HandleOnConnect() 
    {
        base.HandleOnConnect();
    }
    protected override void HandleOnDisconnect() 
    {
        // A dropped connection releases the guard, so the next gateway or task entry can send
        // again.
        IsWating = false;
        base.HandleOnDisconnect();
    }

    public void GoGateWay(long id)
    {
        // Ignored while another gateway or task request is pending. The long id is cast to int,
        // which in an unchecked context keeps only the low 32 bits.
        if (!IsWating)
        {
            IsWating = true;
            RequestNpcChapter((int)id, 0, 0, BSD_PVE_Enum.LevelType.PuTong);
        }
    }

    public void TaskGateWay(long npcId, BSD_PVE_Enum.LevelType type = BSD_PVE_Enum.LevelType.PuTong)
    {
        if (!IsWating)
        {
            IsWating = true;
            // Leads to the current chapter of the given type for this NPC.
            RequestMaxChapter((int)npcId, type);
        }
    }

    public void TaskGateWay(long npcId, int chapterId, int levelId, BSD_PVE_Enum.LevelType type = BSD_PVE_Enum.LevelType.PuTong)
    {
        if (!IsWating)
        {
            IsWating = true;
            // Leads to a given chapter and level; HandleLevelList opens the panel once that level
            // list arrives.
            RequestNpcChapter((int)npcId, chapterId, levelId,type);
        }
    }

    public void OnCellIdled(IRegionData data, Vector3 target)
    {
        
    }

    public bool OnCellIdled(IRegionData data, IRegionData target)
    {
        if (mRegionMapSystem == null)
        {
            mRegionMapSystem = GameSystem.GetGameSystem<RegionMapSystem>();
        }
        // Only gateway-type NPCs start a chapter request and return true to report the idle as
        // handled; any other target returns false.
        if (target is RNpcCell)
        {
            RNpcCell cell = (RNpcCell)target;
            if (cell.GetNpcCsvCell().npcType == NpcCsvCellType.GatewayNpc)
            {
                GoGateWay(target.GetID());
                return true;

            }
        }
        return false;
    }

    public bool OnCellSelected(IRegionData data)
    {
        return false;
    }

    public void OnCellCreate(IRegionData data)
    {
        
    }

    public void OnCellDestroy(IRegionData data)
    {

    }

    public void OnCellEnter(IRegionData data)
    {

    }

    public void OnCellQuit(IRegionData data)
    {

    }

    public void OnNavigateCancel(IRegionData data)
    {
        
    }

    private RegionMapSystem mRegionMapSystem;
}

#region Request
/// <summary>
/// Request protocols: each toBytes writes the public fields in declaration order, and parseBytes
/// returns 0 because these are only sent. Each request id is one below the id of the response that
/// HandleOnRecvData routes back for it.
/// </summary>
public class BSS_PVE_Request_ChapterNPC : Protocol
{
    public int NpcId;

    public BSS_PVE_Request_ChapterNPC()
    {
    }

    public override ushort MessageId()
    {
        return 8448;
    }

    public override byte[] toBytes()
    {
        FieldStream sendData = new FieldStream();

        sendData.writeInt(NpcId);

        return sendData.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}

public class BSS_PVE_Request_LevelList : Protocol
{
    public int ChapterId;
    public byte ChapterType;

    public BSS_PVE_Request_LevelList()
    {
    }

    public override ushort MessageId()
    {
        return 8450;
    }

    public override byte[] toBytes()
    {
        FieldStream sendData = new FieldStream();

        sendData.writeInt(ChapterId);
        // The chapter type travels as a single byte, cast from the LevelType enum by BSS_PVE.
        sendData.writeByte(ChapterType);

        return sendData.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}

public class BSS_PVE_Request_Sweep : Protocol 
{
    public int ChapterId;
    public int LevelId;
    public short SweepCount;

    public BSS_PVE_Request_Sweep()
    {
    }

    public override ushort MessageId()
    {
        return 8456;
    }

    public override byte[] toBytes()
    {
        FieldStream sendData = new FieldStream();

        sendData.writeInt(ChapterId);
        sendData.writeInt(LevelId);
        // Sweep count travels as a short, so the caller's count must fit in that range.
        sendData.writeShort(SweepCount);

        return sendData.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}

public class BSS_PVE_Request_LevelInfo : Protocol
{
    public int ChapterId;
    public int LevelId;

    public BSS_PVE_Request_LevelInfo()
    {
    }

    public override ushort MessageId()
    {
        return 8454;
    }

    public override byte[] toBytes()
    {
        FieldStream sendData = new FieldStream();

        sendData.writeInt(ChapterId);
        sendData.writeInt(LevelId);

        return sendData.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}

public class BSS_PVE_Request_LevelIn : Protocol
{
    public int ChapterId;
    public int LevelId;
    /// <summary>
    /// 0 for the first entry attempt; ExitMatch resends with 1 after the player confirms the
    /// prompt.
    /// </summary>
    public byte InStep;

    public BSS_PVE_Request_LevelIn()
    {
    }

    public override ushort MessageId()
    {
        return 8452;
    }

    public override byte[] toBytes()
    {
        FieldStream sendData = new FieldStream();

        sendData.writeInt(ChapterId);
        sendData.writeInt(LevelId);
        sendData.writeByte(InStep);

        return sendData.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}

public class BSS_PVE_Request_DoStar : Protocol
{
    public int ChapterId;
    public byte ChapterType;
    public short ChapterStar;

    public BSS_PVE_Request_DoStar()
    {
    }

    public override ushort MessageId()
    {
        return 8466;
    }

    public override byte[] toBytes()
    {
        FieldStream sendData = new FieldStream();

        sendData.writeInt(ChapterId);
        sendData.writeByte(ChapterType);
        // Star count is written as a short after the one-byte chapter type.
        sendData.writeShort(ChapterStar);

        return sendData.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}

public class BSS_PVE_Request_Buy : Protocol
{
    public int LevelId;

    public BSS_PVE_Request_Buy()
    {
    }

    public override ushort MessageId()
    {
        return 8468;
    }

    public override byte[] toBytes()
    {
        FieldStream sendData = new FieldStream();

        // Only the level id goes on the wire for a buy.
        sendData.writeInt(LevelId);

        return sendData.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}
#endregion

#region Response

/// <summary>
/// Response protocols share one shape: toBytes yields an empty stream, and null bytes give 0.
/// Otherwise the reader starts at byte 0, and the return value is its position after parsing.
/// </summary>
public class BSS_PVE_Response_ChapterList : Protocol
{
    public byte ChapterCount;
    public List<ChapterState> Chapters = new List<ChapterState>();
    public Message msgData = new Message();
    public BSS_PVE_Response_ChapterList()
    {
    }

    public override ushort MessageId()
    {
        return 8449;
    }

    public override byte[] toBytes()
    {
        FieldStream sendData = new FieldStream();

        return sendData.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
        {
            return 0;
        }
        FieldStream recvData = new FieldStream(bytes, 0);

        if (Opt() == 0)
        {
            ChapterCount = recvData.readByte();
            // One leading count byte, then for each chapter an int id and three bytes: state,
            // PuTong flag and JingYing flag. A count of 0 leaves Chapters empty.
            for (byte i = 0; i < ChapterCount; i++ )
            {
                int id = recvData.readInt();
                byte state = recvData.readByte();
                byte pu = recvData.readByte();
                byte jing = recvData.readByte();
                Chapters.Add(new ChapterState(id, state, pu, jing));
            }
        }
        else if (Opt() == 1)
        {
            msgData.parserBytes(recvData);
        }

        return recvData.currentPos();
    }

    public class ChapterState
    {
        public int ChaterId;
        public BSD_PVE_Enum.ChapterState State = BSD_PVE_Enum.ChapterState.WeiKaiQi;
        public bool HavePuTong = false;
        public bool HaveJingYing = false;
        public ChapterState(int id, byte state, byte pu, byte jing)
        {
            ChaterId = id;
            // A state byte that is not defined in the enum keeps the WeiKaiQi default. The two
            // flags are true only for exactly 1, so a 2 reads as false.
            if (Enum.IsDefined(typeof(BSD_PVE_Enum.ChapterState), (int)state))
            {
                State = (BSD_PVE_Enum.ChapterState)state;
            }
            HavePuTong = pu == (byte)1;
            HaveJingYing = jing == (byte)1;
        }

    }
}

public class BSS_PVE_Response_LevelInfo : Protocol 
{
    public int LevelId;
    public short TiaoZhan;
    public short ChongZhi;
    public short VipCount;
    public short Price;
    public Message msgData = new Message();
    public BSS_PVE_Response_LevelInfo()
    {
    }

    public override ushort MessageId()
    {
        return 8455;
    }

    public override byte[] toBytes()
    {
        FieldStream sendData = new FieldStream();

        return sendData.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
        {
            return 0;
        }
        FieldStream recvData = new FieldStream(bytes, 0);

        if (Opt() == 0)
        {
            // Read order matters: the level id, then four shorts for attempts, resets, VIP count
            // and price.
            LevelId = recvData.readInt();
            TiaoZhan = recvData.readShort();
            ChongZhi = recvData.readShort();
            VipCount = recvData.readShort();
            Price = recvData.readShort();
        }
        else if (Opt() == 1)
        {
            msgData.parserBytes(recvData);
        }

        return recvData.currentPos();
    }
}

public class BSS_PVE_Response_LevelIn : Protocol
{
    public Message msgData = new Message();
    public BSS_PVE_Response_LevelIn()
    {
    }

    public override ushort MessageId()
    {
        return 8453;
    }

    public override byte[] toBytes()
    {
        FieldStream sendData = new FieldStream();

        return sendData.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
        {
            return 0;
        }
        FieldStream recvData = new FieldStream(bytes, 0);

        // Success carries no payload here; only a failure message is read.
        if (Opt() == 1)
        {
            msgData.parserBytes(recvData);
        }

        return recvData.currentPos();
    }
}

public class BSS_PVE_Response_BaoXiang : Protocol 
{
    public int ChapterId;
    public byte ChapterType;
    public short StarCount;
    public byte RewardCount;
    public List<StarState> Stars = new List<StarState>();
    public Message msgData = new Message();

    public BSS_PVE_Response_BaoXiang()
    {
    }

    public override ushort MessageId()
    {
        return 8465;
    }

    public override byte[] toBytes()
    {
        FieldStream sendData = new FieldStream();

        return sendData.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
        {
            return 0;
        }
        FieldStream recvData = new FieldStream(bytes, 0);

        if (Opt() == 0)
        {
            ChapterId = recvData.readInt();
            ChapterType = recvData.readByte();
            // Chapter id, type byte and total stars come first, then a byte counting the reward
            // tiers that follow.
            StarCount = recvData.readShort();
            RewardCount = recvData.readByte();
            for (byte i = 0; i < RewardCount;i++ )
            {
                // Each tier is a short star requirement, a state byte and an item count byte,
                // followed by that many pairs of ints.
                short star = recvData.readShort();
                byte state = recvData.readByte();
                byte item = recvData.readByte();
                StarState sta = new StarState(star, state, item);
                for (byte j = 0; j < item;j++ )
                {
                    // C# evaluates arguments left to right, so the first int read is the item id
                    // and the second its count.
                    sta.AddItem(recvData.readInt(), recvData.readInt());
                }
                Stars.Add(sta);
            }
        }
        else if (Opt() == 1)
        {
            msgData.parserBytes(recvData);
        }

        return recvData.currentPos();
    }

    /// <summary>
    /// One star reward tier: the stars it needs, its state byte and the items parsed for it.
    /// </summary>
    public class StarState
    {
        public short NeedStar;
        public byte State;
        public byte ItemCount;
        public List<StarItem> Items = new List<StarItem>();
        public StarState(short star, byte state, byte item)
        {
            NeedStar = star;
            State = state;
            ItemCount = item;
        }

        public void AddItem(int id,int count)
        {
            Items.Add(new StarItem(id,count));
        }

    }

    public class StarItem
    {
        public int ItemId;
        public int ItemCount;
        public StarItem(int id, int count)
        {
            ItemId = id;
            ItemCount = count;
        }

    }
}

public class BSS_PVE_Response_DoStar : Protocol
{
    public Message msgData = new Message();
    public BSS_PVE_Response_DoStar()
    {
    }

    public override ushort MessageId()
    {
        return 8467;
    }

    public override byte[] toBytes()
    {
        FieldStream sendData = new FieldStream();

        return sendData.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
        {
            return 0;
        }
        FieldStream recvData = new FieldStream(bytes, 0);

        // As with the entry response, only a failure message is read.
        if (Opt() == 1)
        {
            msgData.parserBytes(recvData);
        }

        return recvData.currentPos();
    }
}

public class BSS_PVE_Response_Buy : Protocol
{
    public byte LevelType;
    public Message msgData = new Message();
    public BSS_PVE_Response_Buy()
    {
    }

    public override ushort MessageId()
    {
        return 8469;
    }

    public override byte[] toBytes()
    {
        FieldStream sendData = new FieldStream();

        return sendData.toBytes();
    }

    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
        {
            return 0;
        }
        FieldStream recvData = new FieldStream(bytes, 0);

        // The message is read before Opt() is checked, so it comes first in the payload and is
        // parsed on success too; LevelType follows only when Opt() is 0.
        msgData.parserBytes(recvData);

        if (Opt() == 0)
        {
            LevelType = recvData.readByte();
        }

        return recvData.currentPos();
    }
}
#endregion

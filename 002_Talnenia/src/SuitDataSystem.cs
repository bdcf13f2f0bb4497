//=====================================================================================
// Purpose: 套装数据系统
//=====================================================================================

using System.Collections.Generic;

using Talnenia;
using Talnenia.Net;

/// <summary>
/// Caches suit details by id and hands each reply to the waiting callbacks that asked for its id.
/// </summary>
public class SuitDataSystem : GameSystemBase
{
    /// <summary>
    /// 获取人物身上装备相关
    /// </summary>
    public delegate void GetGSuitItemDone(GSuitItem item);
    /// <summary>
    /// There is one pending-callback slot per source: the character slot for source 1 and the pack
    /// slot for any other source. Each slot holds a single callback, so a new cache miss for the
    /// same source replaces the earlier callback and its awaited id.
    /// </summary>
    public GetGSuitItemDone GetCharacterGSuitItem;
    public GetGSuitItemDone GetPackGSuitItem;

    /// <summary>
    /// Caches suit details by suit id. A reply for an id already present replaces the stored entry.
    /// </summary>
    private Dictionary<int, GSuitItem> mDicGSuit = new Dictionary<int, GSuitItem>();
    /// <summary>
    /// Holds the latest active-suit list from message 4953; each such message replaces it entirely.
    /// </summary>
    private List<SuitActiveData> mSuitActive = new List<SuitActiveData>();
    private int mCharacterSuitId;
    private int mPackSuitId;

    public SuitDataSystem()
    {
    }

    override public void Init()
    {
        base.Init();
    }

    override protected void Dispose()
    {
        if (GetCharacterGSuitItem != null)
            GetCharacterGSuitItem = null;

        if (GetPackGSuitItem != null)
            GetPackGSuitItem = null;

        if (null != mDicGSuit)
            mDicGSuit.Clear();

        if (null != mSuitActive)
            mSuitActive.Clear();

        base.Dispose();
    }

    override protected void HandleOnRecvData(global::Talnenia.Net.Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            // Message 2305 carries one suit's details, which are cached and passed to any matching
            // waiting callback.
            case 2305:
                SuitDataResponse suitData = (SuitDataResponse)protocol;
                HandleSuitDataResponse(suitData.suitItem);
                break;
            case 4953:
                SuitActiveDataResponse suitActive = (SuitActiveDataResponse)protocol;
                mSuitActive.Clear();
                mSuitActive.AddRange(suitActive.activeList);
                break;
        }
    }

    private void SuitDataRequest(int id)
    {
        global::Talnenia.Net.SuitDataRequest data = new global::Talnenia.Net.SuitDataRequest();
        data.id = id;
        global::Talnenia.Net.NetModule.SendProtocol(data);
    }

    private void HandleSuitDataResponse(GSuitItem item)
    {
        if (mDicGSuit.ContainsKey(item.id))
            mDicGSuit[item.id] = item;
        else
            mDicGSuit.Add(item.id, item);

        // A reply goes to each waiting callback whose requested id matches the reply's id.
        if (GetCharacterGSuitItem != null && item.id == mCharacterSuitId)
        {
            GetCharacterGSuitItem(item);
            // The slot is cleared after the call, so each callback fires at most once even if the
            // same id is answered again.
            GetCharacterGSuitItem = null;
        }
        if ( GetPackGSuitItem != null && item.id == mPackSuitId)
        {
            GetPackGSuitItem(item);
            GetPackGSuitItem = null;
        }
    }

    /// <summary>
    /// On a cache hit, itemDone is invoked at once and no request is sent. On a miss, itemDone is
    /// parked in the slot for source and a 2304 request is sent. For example, source 1 with
    /// uncached id 7 sets mCharacterSuitId to 7, and the later 2305 reply with id 7 invokes the
    /// callback.
    /// </summary>
    public void GetGSuitItem(int id, byte source, GetGSuitItemDone itemDone)
    {
        if (mDicGSuit.ContainsKey(id))
        {
            if (itemDone != null)
            {
                itemDone(mDicGSuit[id]);
                itemDone = null;
            }
            return;
        }

        if (source == 1)
        {
            GetCharacterGSuitItem = itemDone;
            mCharacterSuitId = id;
        }
        else
        {
            GetPackGSuitItem = itemDone;
            mPackSuitId = id;
        }

        SuitDataRequest(id);
    }

    /// <summary>
    /// Searches the last active list in order and returns the first entry with that suitId. It
    /// returns null if none matches or no 4953 message has arrived yet.
    /// </summary>
    public SuitActiveData GetActiveDataById(int suitId)
    {
        for (int i = 0; i < mSuitActive.Count; i++ )
        {
            if (mSuitActive[i].suitId == suitId)
                return mSuitActive[i];
        }
        return null;
    }
}

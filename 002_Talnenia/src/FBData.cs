/*
 * Caches dungeon list responses by type and then by parent dungeon id, and holds the currently
 * selected type, parent id and child id. InitData records that selection. RefreshData then finds
 * the cached response for it and writes a new state and star count into the matching child entries
 * in place.
 */
using System.Collections.Generic;
using Talnenia.Net;

public class FBData
{
    /// <summary>
    ///  副本ID
    /// </summary>
	public short mPdid;

    /// <summary>
    /// 副本里面小副本Id
    /// </summary>
    public int mDid;

    /// <summary>
    /// 类型
    /// </summary>
    public byte mType = 1;

    /// <summary>
    /// The outer key is the type byte; the inner key is the parent id read from each response's
    /// fbbigItemInfo.pdid.
    /// </summary>
    private Dictionary<byte, Dictionary<short, FBListResponse>> mDicFBData = new Dictionary<byte, Dictionary<short, FBListResponse>>();

    /// <summary>
    /// 添加数据
    /// </summary>
    /// <param name="response">数据</param>
	public void AddFBListByType(byte type, FBListResponse response)
	{
        // Adding replaces any response with the same type and parent id. The outer entry is
        // removed and re-added because Dictionary.Add throws on an existing key; the inner map is
        // the same object either way. Example: type 1 holds ids 5 and 6; adding a new id 5
        // response replaces the old one and leaves 6 untouched.
        Dictionary<short, FBListResponse> temp;
        if (!mDicFBData.TryGetValue(type, out temp))
        {
            temp = new Dictionary<short, FBListResponse>();
            temp.Add(response.fbbigItemInfo.pdid, response);
        }
        else
        {
            FBListResponse item;
            if (temp.TryGetValue(response.fbbigItemInfo.pdid, out item))
            {
                temp.Remove(response.fbbigItemInfo.pdid);
            }
            temp.Add(response.fbbigItemInfo.pdid, response);
            mDicFBData.Remove(type);
        }
        mDicFBData.Add(type, temp);
	}

    /// <summary>
    /// 查找副本数据
    /// </summary>
    /// <param name="fbId">副本Id</param>
    /// <returns></returns>
    public bool SeachFBListByTypeAndFBId(byte type, short fbId)
    {
        bool mIsSeach = false;
        Dictionary<short, FBListResponse> temp;
        if (mDicFBData.TryGetValue(type, out temp))
        {
            FBListResponse item;
            if (temp.TryGetValue(fbId, out item))
            {
                mIsSeach = true;
            }
        }
        return mIsSeach;
    }

    /// <summary>
    /// 查找副本数据
    ///  得到一个副本数据
    /// </summary>
    /// <param name="fbId">副本Id</param>
    /// <returns></returns>
    public FBListResponse GetFBListByTypeAndFBId(byte type, short fbId)
    {
        Dictionary<short, FBListResponse> temp;
        FBListResponse mResponse = null;
        if (mDicFBData.TryGetValue(type, out temp))
        {
            temp.TryGetValue(fbId, out mResponse);
        }
        return mResponse;
    }

    public Dictionary<short, FBListResponse> GetFBListByType(byte type)
    {
        Dictionary<short, FBListResponse> temp;
        // Returns null when no response of this type has been added.
        mDicFBData.TryGetValue(type, out temp);
        return temp;
    }

    public void InitData(byte type, short pdid, int did)
    {
        mType = type;
        mPdid = pdid;
        mDid = did;
    }

    /// <summary>
    /// 刷新副本数据
    /// </summary>
    /// <param name="state">当前状态</param>
    /// <param name="stateCount">星数</param>
    public void RefreshData( byte state,byte stateCount)
    {
        //根据当前部分刷新小副本信息
        FBListResponse fb = GetFBListByTypeAndFBId(mType, mPdid);
        if (fb != null)
        {
            // Every child entry whose did equals mDid is updated; nothing changes when no response
            // is cached for mType and mPdid.
            foreach (FBSmallItemInfo fbsmallItem in fb.fbsmalllistinfo.fbsmallItemlist)
            {
                if (fbsmallItem.did == mDid)
                {
                    fbsmallItem.state = state;
                    fbsmallItem.starCount = stateCount;
                }
            }

        }
    }
}

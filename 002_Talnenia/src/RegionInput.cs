/*
 * Adapts gesture callbacks from RegionFingerGesture to the RegionMapMgr given at construction.
 * Only the array and position overloads of OnFSClick do any work; every other member is empty or
 * returns false.
 */
using UnityEngine;

public class RegionInput : IInputHandler
{
    private RegionMapMgr mMgr;
    public RegionFingerGesture m_FS;

    public RegionInput(RegionMapMgr mgr)
    {
        mMgr = mgr;
    }


    public bool OnFSClick(GameObject obj)
    {
        return false;
    }

    /// <summary>
    /// Two passes from last to first: any object OnFSNoPlayer accepts wins before OnFSPlayer is
    /// asked at all. For hits [A, B] with A a player and B not, the first pass returns true at B.
    /// False lets RegionFingerGesture fall back to navigation.
    /// </summary>
    public bool OnFSClick(GameObject[] objs)
    {
        for (int i = objs.Length - 1; i >= 0; --i)
        {
            GameObject e = objs[i];
            if (mMgr.OnFSNoPlayer(e) == true)
                return true;
        }

        for (int i = objs.Length - 1; i >= 0; --i)
        {
            GameObject e = objs[i];
            if (mMgr.OnFSPlayer(e) == true)
                return true;
        }

        return false;
    }

    public bool OnFSClick(Vector3 pos)
    {
        mMgr.OnFSClick(pos);
        // Forwards the point and always reports false.
        return false;
    }

    public void OnFSDoubleClick(Vector3 pos)
    { }

    public void OnFSCurrentPos(Vector3 pos)
    {

    }


    public void OnFSKeyDown(KeyCode kc)
    {

    }
    public void OnFSKeyUp(KeyCode kc)
    {

    }

    public void OnFSUp(Vector3 pos)
    {

    }


    public void OnDragBegin(Vector3 pos)
    {
    }
    public void OnDragMove(Vector3 pos)
    {
    }
    public void OnDragEnd(Vector3 pos)
    {
    }

    public bool YaoGanStart(Vector2 pos2D)
    {
        return false;
    }
    public bool YaoGanMove(Vector2 pos2D)
    {
        return false;
    }
    public bool YaoGanEnd(Vector2 pos2D)
    {
        return false;
    }

    public void WASD(Vector2 pos2D)
    { }

    public void UseItem()
    {
    }

    public void DoSkill(int index)
    {
    }

    public void BattleTalk(int index)
    { }

    public void BattleTalk(string talk)
    {
    }

    public void PickItem(bool buy)
    { }

    public void MapTagCommand(int type, float x, float y)
    { }

    public void BattleResult(bool win)
    { }

    public void RequestZhanJi()
    { }
}

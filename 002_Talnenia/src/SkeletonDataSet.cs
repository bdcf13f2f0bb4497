/*
 * Supplies the animation clip names used for each player status, split on '|'.
 * GetCharactorAnimation returns the character's idle/run/wait set only if every clip exists on the
 * given Animation. GetRidingAnimation returns the mount's set and only logs clips that are
 * missing. mResData is static, so Dispose on any instance releases it for all instances.
 */
using UnityEngine;
using System;

public class TableAnimation
{
    public TableAnimation()
    {
    }

    static ResData mResData = null;

    public void Dispose()
    {
        if (mResData != null)
        {
            mResData.Dispose();
            mResData = null;
        }
    }
    static char[] splt = new char[] { '|' };
    //获得玩家状态动画
    public static string[] GetCharactorAnimation(PlayerStatus status,Animation ani)
    {
        if (ani == null) return null;
        string str = string.Empty;
        switch (status)
        {
            case PlayerStatus.Normal:
                {
                    str = "n_idle|n_run|n_wait1";
                }
                break;
            case PlayerStatus.Riding:
                {
                    str = "riding_idle|riding_run|riding_wait";
                }
                break;
        }
        // A status not listed leaves str empty, and Split then yields one empty name, which is
        // checked like any other.
        string[] st = str.Split(splt);

        for (int i = 0; i < st.Length;i++)
        {
            string key = st[i];
            // The first missing clip makes the whole method return null after a warning.
            if (ani[key] == null)
            {
                Debuger.LogWarning("TableAnimation.GetCharactorAnimation " + ani.gameObject.name + " No Animation " + key);
                return null;
            }
            
        }

        if (st == null || st.Length == 0)
        {
            return null;
        }
        return st;
    }

    public static string[] GetRidingAnimation(PlayerStatus status, Animation ani)
    {
        if (ani == null) return null;
        string str = string.Empty;
        switch (status)
        {
            case PlayerStatus.Normal:
                {
                    // "||" splits into three empty names, one for each slot, while not riding.
                    str = "||";
                }
                break;
            case PlayerStatus.Riding:
                {
                    str = "n_idle|n_run|n_wait1";
                }
                break;
        }
        string[] st = str.Split(splt);
        for (int i = 0; i < st.Length; i++)
        {
            string key = st[i];
            // Missing clips are only logged here, and the array is returned regardless.
            if (ani[key] == null)
            {
                Debuger.LogError("TableAnimation.GetCharactorAnimation " + ani.gameObject.name + " No Animation " + key);
            }
        }
        return st;
    }
}

[System.Serializable]
public class TableCellAnimation
{
    public string[] animationname;
    public int index = -1;
}

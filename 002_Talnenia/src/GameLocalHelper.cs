/*
 * Holds one shared GameLocalHelperMono on a GameObject named "__GameLocalHelperMono" so static
 * code can raise file-error alerts. GameLocalHelperInit finds or creates it once, reusing an
 * existing object and adding the component if it is missing.
 */
using System;
using UnityEngine;


public class GameLocalHelper
{
    static GameLocalHelperMono mGameLocalHelper = null;

    public static void GameLocalHelperInit()
    {
        if (mGameLocalHelper == null)
        {
            string name = "__GameLocalHelperMono";
            GameObject obj = GameObject.Find(name);
            if (obj == null)
            {
                obj = new GameObject();
                obj.name = name;
                mGameLocalHelper = obj.AddComponent<GameLocalHelperMono>();
            }
            else
            {
                mGameLocalHelper = obj.GetComponent<GameLocalHelperMono>();
                if (mGameLocalHelper == null)
                {
                    mGameLocalHelper = obj.AddComponent<GameLocalHelperMono>();
                }
            }
        }
    }

    /// <summary>
    /// Forwards to the shared component; if Init has not run yet, the error is dropped without any
    /// alert.
    /// </summary>
    public static void JugeException(Exception e, string btnTitle = "", string msg = "", AlertEventHandler funcOk = null)
    {
        if(mGameLocalHelper != null)
        {
            mGameLocalHelper.JugeException(e, btnTitle, msg, funcOk);
        }
    }
}

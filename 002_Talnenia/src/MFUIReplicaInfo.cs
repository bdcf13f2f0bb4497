/*
 * Shows the team dungeon info form: the constructor loads its GUI layout, sizes the form to it and
 * runs Init, which caches the frame, dungeon and level prompt canvases and hides the dungeon
 * canvas. UnInit releases these, removing and disposing the dungeon canvas and every canvas in
 * mReplicaList, and Dispose runs UnInit before the base disposal.
 */
using CommonUI;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using Talnenia;
using Talnenia.Net;
using System.Collections.Generic;

public class MFUIReplicaInfo : MFUIFormBase
{
    UERoot mRoot = null;
    UECanvas mReplicaFrame = null; // 队伍副本框
    UECanvas mReplica = null;
    UECanvas mReplicaPrompt = null;
    List<UECanvas> mReplicaList = new List<UECanvas>(); // 队伍副本列表

    public MFUIReplicaInfo()
    {
        this.TouchStopHere = false;
        LoadFile();
    }

    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zuduifuben/UI_fuben.gui.xml") as UERoot;
        this.Bounds = new CommonUI.Gemo.Rectangle2D(mRoot.Bounds);
        this.AddChild(mRoot);

        Init();
    }

    public override void Init()
    {
        mReplicaFrame = mRoot.GetUI("Cvs_fubenKuang") as UECanvas;

        mReplica = mRoot.GetUI("Cvs_fuben") as UECanvas;
        mReplicaPrompt = mRoot.GetUI("dengjiweida") as UECanvas;
        mReplica.Visible = false;
    }

    public override void UnInit()
    {
        mRoot = null;
        mReplicaFrame = null;
        if (mReplica != null)
        {
            mReplica.RemoveFromParent(false);
            mReplica.Dispose();
            mReplica = null;
        }
        mReplica = null;
        mReplicaPrompt = null;
        // Null checks let a second call, such as UnInit followed by Dispose, skip removal and
        // disposal already done.
        if (mReplicaList != null)
        {
            for (int i = 0; i < mReplicaList.Count; i++)
            {
                mReplicaList[i].RemoveFromParent(false);
                mReplicaList[i].Dispose();
            }
            mReplicaList.Clear();
            mReplicaList = null;
        }
        
        base.UnInit();
    }

    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }
}

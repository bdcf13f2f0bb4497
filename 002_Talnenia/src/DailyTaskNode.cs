/*
 * Builds one daily task row from a layout file and shows a BaseTask's name with status badges
 * chosen by SetInfo. SetIcon fills the icon canvas with an MFItemNew for the first good in a list.
 * When that icon is clickable, its clicks go to DailyTaskSystem.CallShowItemInfoBox, which passes
 * the item to whatever callback that system holds. The constructor loads the layout and looks up
 * the components that SetInfo and SetIcon use.
 */
using System;
using System.Collections.Generic;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Gemo;

using CommonUI.Editor.UI;
using CommonUI.Editor;


public class DailyTaskNode : DisplayNode
{
    private const string FILEPATH = "/ui_edit/xml/renwu/mrrwjd.gui.xml";

    #region ui component
    private UERoot mRoot;
    private UELabel mLbTaskName;
    private UELabel mLbProgress;
    private UECanvas mCvsIcon;
    private UEImageBox mImgLQ;
    private UEImageBox mImgYLQ;
    private UEImageBox mImgYWC;
    #endregion
    private BaseTask mBaseTask;
    /// <summary>
    /// Extra vertical spacing added to the row height in Bounds.
    /// </summary>
    private int spec = 5;

    #region lifetime
    public DailyTaskNode()
        : base(string.Empty)
    {
        LoadFile();
    }

    private void LoadFile()
    {
		mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile(FILEPATH);
		mRoot.PopUp = true;
        AddChild(mRoot);
        // With a 300 by 80 root and spec 5, Bounds becomes 300 by 85, which leaves a gap between
        // stacked rows.
        Bounds = new CommonUI.Gemo.Rectangle2D(0, 0, mRoot.Width, mRoot.Height + spec);
        FindCompment();
    }

    private void FindCompment()
    {
        mLbTaskName = mRoot.GetUI("tiaojian1") as UELabel;
        mLbProgress = mRoot.GetUI("tiaojian2") as UELabel;
        mCvsIcon = mRoot.GetUI("icon_daoju1") as UECanvas;
        mImgLQ = mRoot.GetUI("txt_kelingqu") as UEImageBox;
        mImgLQ.Visible = false;
        mImgYLQ = mRoot.GetUI("ylq") as UEImageBox;
        mImgYWC = mRoot.GetUI("ywc") as UEImageBox;
    }
    public override void Dispose()
    {
        mRoot = null;
        mLbTaskName = null;
        mLbProgress = null;
        mCvsIcon = null;
        mImgLQ = null;
        mImgYLQ = null;
        mBaseTask = null;
        mImgYWC = null;
        base.Dispose();
    }
    #endregion

    public void SetInfo(BaseTask bt)
    {
        mBaseTask = bt;
        if (bt == null)
        {
            throw new Exception("BaseTask can not be null");
        }
        // Status 4 shows only mImgLQ, status 5 shows mImgYWC and mImgYLQ and forces mImgLQ off,
        // and any other status hides all three.
        if (bt.status == 4)
        {
            mImgLQ.Visible = true;
        }
        else
        {
            mImgLQ.Visible = false;
        }
        if (bt.status == 5)
        {
            mImgYWC.Visible = true;
            mImgYLQ.Visible = true;
            mImgLQ.Visible = false;
        }
        else
        {
            mImgYWC.Visible = false;
            mImgYLQ.Visible = false;
        }
        mLbTaskName.Text = bt.name;
        string str = TextConstant.GetValue(TextConstantName.MRRW_JD);
    }

    public BaseTask GetBaseTask()
    {
        return mBaseTask;
    }

    private void SetIcon(List<GoodItemBase> list, bool canClick)
    {
        // Clearing first keeps repeated calls from stacking icons; a null or empty list leaves the
        // canvas empty.
        mCvsIcon.RemoveAllChildren(true);
        if (list != null && list.Count > 0)
        {
            MFItemNew item = new MFItemNew(list[0]);
            if (canClick)
            {
                item.OnTouchClick = OnItemClick;
            }
            mCvsIcon.AddChild(item);
        }
    }

    private void OnItemClick(DisplayNode sender)
    {
        MFItemNew item = sender as MFItemNew;
        GameSystem.GetInstance().GetDailyTaskSystem().CallShowItemInfoBox(item.GetItemBaseInfo());
    }
}

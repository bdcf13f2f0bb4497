/*
 * Shows a centred popup built from a GUI XML layout, with a nested node that lays item cells out
 * in rows of three and can stretch the background to fit them. The constructor loads and wires the
 * layout straight away. FindCompment records each child's distance from the background's right or
 * bottom edge. After SetCvsBGSize resizes and recentres the background, ResetCompment uses those
 * distances to put the close button, submit button and currency row back in place. Show and Hide
 * animate the root's scale, and both buttons hide the panel.
 */
using System;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Sound;
using CommonUI.UI;

/// <summary>
/// 领取道具面板
/// </summary>
public class MFUIPackageConfirmPanel : MaskLayerUI
{
    private UERoot mRoot;
    private UETextButton mBtnClose;
    private UETextButton mBtnSubmit;
    private UECanvas mCvsJB;
    private UELabel mLabelJB;
    private SelfAdaptionNode mSelfAdaptionNode;
    private UECanvas mCvsBG;
    private UEImageBox mImgJB;
    private UEImageBox mImgDM;
    private UEImageBox mImgEXP;
    private UEImageBox mImgHON;
    private UEImageBox mImgMt;
    private UEImageBox mImgSK;

    public MFUIPackageConfirmPanel()
    {
        TouchStopHere = true;
        LoadFile();
    }

    /// <summary>
    /// Background size as authored in the layout file, captured before any resize; SetCvsBGSize
    /// adds the grid's growth to these values.
    /// </summary>
    private float mCvsBgWidth;
    private float mCvsBgHeight;

    /// <summary>
    /// These values are only fallbacks: FindCompment overwrites every one except mWidth and mHeight
    /// with measurements from the loaded layout.
    /// </summary>
    private float mWidth = 266f;
    private float mHeight = 255f;
    private float CloseBtnOffsetX = -46f;
    private float CvsJbOffsetY = -115f;
    private float SubmitBtnOffsetY = -68f;
    private float mItemGroupWitdh = 138f;
    private float mItemGroupHeight = 117f;
    private float mSelfNodePositionY = 0;

    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/UI_lingqujiangli.gui.xml") as UERoot;
        AddChild(mRoot);
        // The panel covers the whole screen and the root sits at its centre, so children placed
        // around the root's origin end up centred on screen.
        this.Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        FindCompment();
    }

    private void FindCompment()
    {
        mCvsBG = mRoot.GetUI("lingqudaoju") as UECanvas;
        // The background must be measured first, since the offsets below are taken relative to its
        // width and height.
        mCvsBgWidth = mCvsBG.Width;
        mCvsBgHeight = mCvsBG.Height;

        mBtnClose = mRoot.GetUI("guanbi") as UETextButton;
        mBtnClose.OnTouchClick = this.OnCloseBtnClick;
        // Stored as the distance from the background's right edge. A button at X 240 on a 266-wide
        // background gives -26, so on a 400-wide background ResetCompment puts it at 374.
        CloseBtnOffsetX = mBtnClose.X - mCvsBgWidth;

        mBtnSubmit = mRoot.GetUI("submit") as UETextButton;
        // The submit button uses the same handler as the close button, so either one hides the
        // panel.
        mBtnSubmit.OnTouchClick = this.OnCloseBtnClick;
        SubmitBtnOffsetY = mBtnSubmit.Y - mCvsBgHeight;

        var itemGroup = mRoot.GetUI("itemGroup") as UECanvas;
        mItemGroupWitdh = itemGroup.Width;
        mItemGroupHeight = itemGroup.Height;
        // The item group's authored size and Y are kept so that the grid's growth can be measured
        // against them and its vertical position restored.
        mSelfNodePositionY = itemGroup.Y;
        // The item group canvas becomes the adaptive node's template cell, and the node is
        // attached to the background in its place.
        mSelfAdaptionNode = new SelfAdaptionNode(itemGroup);
        mCvsBG.AddChild(mSelfAdaptionNode);

        mLabelJB = mRoot.GetUI("jinbi") as UELabel;

        mCvsJB = mRoot.GetUI("Cvs_jinbi") as UECanvas;
        CvsJbOffsetY = mCvsJB.Y - mCvsBgHeight;

        mImgJB = mRoot.GetUI("gold") as UEImageBox;
        mImgDM = mRoot.GetUI("diamond") as UEImageBox;
        mImgEXP = mRoot.GetUI("exp") as UEImageBox;
        mImgHON = mRoot.GetUI("honor") as UEImageBox;
        mImgMt = mRoot.GetUI("mount") as UEImageBox;
        mImgSK = mRoot.GetUI("skill") as UEImageBox;

    }



    private void OnCloseBtnClick(CommonUI.Node.DisplayNode sender)
    {
        Hide();
    }

    public override void Dispose()
    {
        mRoot = null;
        mBtnClose = null;
        mBtnSubmit = null;
        mCvsJB = null;
        mLabelJB = null;
        mSelfAdaptionNode = null;
        mImgJB = null;
        mImgDM = null;
        mImgEXP = null;
        mImgHON = null;
        mImgMt = null;
        mImgSK = null;
        base.Dispose();
    }
    public void SetInfo(Talnenia.Net.UseItemResponse response)
    {
        List<MFItemNew> mList = new List<MFItemNew>();

    }

    void SetEconomyInfo(Talnenia.Net.UseItemResponse response)
    {
    }

    void ResetCompment()
    {
        // Must run after SetCvsBGSize, because every position here comes from the background's
        // current width and height. Buttons and the currency row keep their edge offsets, and are
        // centred horizontally where shown.
        mBtnClose.X = mCvsBG.Width + CloseBtnOffsetX;
        mBtnSubmit.X = (mCvsBG.Width - mBtnSubmit.Width) * 0.5f;
        mBtnSubmit.Y = mCvsBG.Height + SubmitBtnOffsetY;
        mCvsJB.X = (mCvsBG.Width - mCvsJB.Width) * 0.5f;
        mCvsJB.Y = mCvsBG.Height + CvsJbOffsetY;
        // Centring uses the node's Bounds width, which CalNodeSize sets from the number of columns
        // in use.
        mSelfAdaptionNode.X = (mCvsBG.Width - mSelfAdaptionNode.Bounds.width) * 0.5f;
        mSelfAdaptionNode.Y = mSelfNodePositionY;
    }

    private void SetCvsBGSize()
    {
        // Growth is measured against the authored item group. With a 138-wide template and three
        // columns the node is 414 wide, so the background grows by 276.
        var offsetWitdh = mSelfAdaptionNode.Bounds.width - mItemGroupWitdh;
        var offsetheight = mSelfAdaptionNode.Bounds.height - mItemGroupHeight;
        mCvsBG.setSize(mCvsBgWidth + offsetWitdh, mCvsBgHeight + offsetheight);
        // Shifting by half the size centres the background on the root, which itself sits at the
        // screen centre.
        mCvsBG.X = -mCvsBG.Width * 0.5f;
        mCvsBG.Y = -mCvsBG.Height * 0.5f;
    }

    public override void Show()
    {
        isShow = true;
        this.Enable = true;
        // The root starts at scale 0.1 and grows to 1 over showDuration. Hide does the reverse and
        // calls HideCallBack once its action finishes.
        this.mRoot.ScaleX = this.mRoot.ScaleY = 0.1F;
        ScaleAction scaleAction = new ScaleAction();
        scaleAction.ScaleX = 1.0F;
        scaleAction.ScaleY = 1.0F;
        scaleAction.Duration = this.showDuration;
        scaleAction.TransitionsType = 6;
        this.mRoot.AddAction(scaleAction);
    }
    public override void Hide()
    {
        this.isShow = false;
        this.mRoot.ScaleX = this.mRoot.ScaleY = 1.0F;
        ScaleAction scaleAction = new ScaleAction();
        scaleAction.ScaleX = 0.1F;
        scaleAction.ScaleY = 0.1F;
        scaleAction.Duration = this.hideDuration;
        scaleAction.TransitionsType = 5;
        scaleAction.ActionFinishCallBack = new CommonUI.Action.ActionBase.ActionFinishHandler(this.HideCallBack);
        this.mRoot.AddAction(scaleAction);
    }

    /// <summary>
    /// Keeps a pool of item cells cloned from one template canvas and arranges as many as needed in
    /// rows of three, sizing its own Bounds to the occupied grid.
    /// </summary>
    private class SelfAdaptionNode : DisplayNode
    {
        private UECanvas mCvsOri;
        private List<UECanvas> mList;
        private int row = 3;
        private int col = 3;
        internal SelfAdaptionNode(UECanvas canvas) : base(string.Empty)
        {
            // The node takes the template's bounds, then the template is moved under the node and
            // becomes the first pooled cell.
            Bounds = new Rectangle2D(canvas.Bounds);
            mCvsOri = canvas;
            mCvsOri.RemoveFromParent(false);
            AddChild(mCvsOri);
            mList = new List<UECanvas>();
            mList.Add(mCvsOri);
        }

        public void SetInfo(List<MFItemNew> list)
        {
            int showNum = list.Count;
            int mNum = mList.Count;
            // The pool only grows: extra clones are made when more items arrive, and surplus cells
            // are hidden rather than removed.
            if (mNum < showNum)
            {
                CreateNode(showNum - mNum);
            }
            mNum = mList.Count;
            UECanvas itemSpriteCan = null;
            UELabel itemName = null;

            for (int i = 0; i < mNum; ++i)
            {
                if (i < showNum)
                {
                    int x_num = 0;
                    int y_num = 0;

                    // With row and col both 3, index 4 goes to column 1, row 1, so cells fill left
                    // to right in rows of three.
                    x_num = i % row;
                    y_num = i / col;

                    mList[i].Visible = true;
                    mList[i].X = x_num * mList[i].Width;
                    mList[i].Y = y_num * mList[i].Height;

                    itemSpriteCan = mList[i].GetUI("daojutupian") as UECanvas;
                    // Clearing the icon slot first means a reused cell shows only the new item;
                    // the item's display node itself becomes the slot's child.
                    itemSpriteCan.RemoveAllChildren(true);
                    itemSpriteCan.AddChild(list[i]);

                    itemName = mList[i].GetUI("daojumingcheng") as UELabel;
                    // The name colour comes from the item's quality level.
                    itemName.SetTextColor(TextConstant.GetColorByItemLv(list[i].GetItemBaseInfo().qLvl));
                    itemName.Text = list[i].GetItemBaseInfo().name;
                }
                else
                {
                    mList[i].Visible = false;
                }
            }
            CalNodeSize(showNum);
        }

        void CalNodeSize(int num)
        {
            // Width spans at most three columns and at least one; height spans the full rows plus
            // one for a partial row. For 5 items that is 3 columns by 1 + 1 = 2 rows; for 0 items
            // it is one cell wide and 0 high.
            int optNum = 0;
            if (num > row)
            {
                optNum = row;
            }
            else
            {
                optNum = num;
            }
            int y_num = num / row;
            int z_num = (num % col) > 0 ? 1 : 0;
            optNum = Math.Max(optNum, 1);
            Bounds.width = mCvsOri.Width * optNum;
            Bounds.height = (y_num + z_num) * mCvsOri.Height;
        }
        void CreateNode(int num)
        {
            for (int i = 0; i < num; ++i)
            {
                // Clones start at the origin; SetInfo positions them.
                UECanvas itemCvs = mCvsOri.Clone() as UECanvas;
                itemCvs.X = 0;
                itemCvs.Y = 0;
                AddChild(itemCvs);
                mList.Add(itemCvs);
            }
        }
        /// <summary>
        /// Every pooled cell, including the template, is detached and disposed here.
        /// </summary>
        public override void Dispose()
        {            
            mCvsOri = null;
            if (mList != null)
            {
                foreach (UECanvas item in mList)
                {
                    item.RemoveFromParent(false);
                    item.Dispose();
                }
                mList.Clear();
                mList = null;
            }
            base.Dispose();
        }
    }
}

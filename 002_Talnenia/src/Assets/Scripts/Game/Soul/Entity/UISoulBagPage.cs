/*
 * Shows the spirit bag: a 5×5 grid of slot canvases cloned from a template, two counters for the
 * spirit and chip totals, a one-key convert button, and a container whose content the owning
 * MFUISoulPanel can swap. The constructor loads the layout, looks up the widgets and builds the
 * grid before the labels are filled. RefreshSpiritStorage fills the slots from the fighting-spirit
 * system's bag list, and the lookup helpers find slot widgets by item id or by server index.
 * Conversion results drive the counter animations: PlayCreditChangeEffect starts a
 * NumberIncHelper, and each call to UpdateNumHelper pushes that helper's current value into the
 * system and the labels.
 */
using System.Collections.Generic;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Editor;
using CommonUI.Layout;
using Game.Guild.Overview;
using CommonUI.Sound;

namespace Assets.Scripts.Game.Soul.Entity
{
    public class UISoulBagPage : UICompment, IRefreshData
    {
        private UERoot mRoot;
        private UECanvas CvsContainer;
        private UECanvas Cvs_beibao;
        public UECanvas CvsBag_Templete;
        public UETextButton mYijianzhuanhua;
        public UETextButton mBtn_yijianzhaohuan;
        private UELabel mHunYuanSZ;
        private UELabel mSuipianSz;
        private MFUISoulPanel uiBase;
        /// <summary>
        /// Each helper animates one counter, and UpdateNumHelper samples a helper only while its
        /// Acitive flag is set.
        /// </summary>
        private NumberIncHelper mSpiritNumHelper = new NumberIncHelper();
        private NumberIncHelper mSpiritChipNumHelper = new NumberIncHelper();
        /// <summary>
        /// Slot canvases are stored in row-major order, so a slot's index is row * 5 + column; this
        /// grid position is distinct from a spirit's server-side itemIndex.
        /// </summary>
        public List<DisplayNode> mCvsBagList = new List<DisplayNode>();

        public UISoulBagPage(MFUISoulPanel uiBase) : base((UILayout)null)
        {
            this.uiBase = uiBase;
            mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanhun/YouCeKuang.gui.xml");
            this.AddChild(mRoot);
            FindCompment();
        }

        protected void FindCompment()
        {
            mHunYuanSZ = mRoot.GetUI("lab_suipian") as UELabel;
            mSuipianSz = mRoot.GetUI("lab_hunyuan") as UELabel;
            CvsContainer = mRoot.GetUI("Z") as UECanvas;
            CvsBag_Templete = mRoot.GetUI("Cvs_beibaoge") as UECanvas;
            Cvs_beibao = mRoot.GetUI("Cvs_beibao") as UECanvas;
            mYijianzhuanhua = mRoot.GetUI("Btn_yijianfenjie") as UETextButton;
            mYijianzhuanhua.OnTouchClick = OnYijianzhuanhuaClick;

            Init();
        }

        public void Init()
        {
            // Builds the 25 slots. Each label's UserTag then records the value it displays, and
            // PlayCreditChangeEffect later compares that value against the live count to decide
            // whether to animate.
            PrepareListControl(5, 5);
            mHunYuanSZ.Text = uiBase.FormatValue(uiBase.GetSpiritCount());
            mHunYuanSZ.UserTag = uiBase.GetSpiritCount();
            mSuipianSz.Text = uiBase.FormatValue(uiBase.GetSpiritChipCount());
            mSuipianSz.UserTag = uiBase.GetSpiritChipCount();
        }

        private void OnYijianzhuanhuaClick(DisplayNode sender)
        {
            uiBase.OnYijianzhuanhuaClick(sender);
        }

        private void PrepareListControl(int row, int col)
        {
            for (int r = 0; r < row; r++)
            {
                Vector2 pos = new Vector2(0, 0);
                // Rows start at the template's own position and are spaced one template height
                // apart, e.g. r = 2 gives Y = template.Y + 2 * Height; columns use the width the
                // same way.
                pos.y = CvsBag_Templete.Y + r * this.CvsBag_Templete.Height;

                for (int c = 0; c < col; c++)
                {
                    pos.x = CvsBag_Templete.X + c * this.CvsBag_Templete.Width;
                    // Each clone is registered in three places: the panel's rangeList, mCvsBagList
                    // and the bag canvas.
                    UECanvas canvas = this.CvsBag_Templete.Clone() as UECanvas;
                    this.uiBase.rangeList.Add(canvas);
                    this.mCvsBagList.Add(canvas);
                    this.Cvs_beibao.AddChild(canvas);
                    canvas.SetLocation(pos.x, pos.y);
                }
            }
            // The template stays hidden so only the clones show; Dispose disposes it separately
            // from the slots.
            this.CvsBag_Templete.Visible = false;
        }

        public void updateSoulNumber()
        {
            // Reads the counts straight from the fighting-spirit system and refreshes UserTag too,
            // so later comparisons start from what is on screen; the chip text is also mirrored to
            // the panel's mPiecesSZ label.
            mHunYuanSZ.Text = uiBase.FormatValue(GameSystem.GetInstance().GetFightingSpiritSystem().GetSpiritCount());
            mHunYuanSZ.UserTag = GameSystem.GetInstance().GetFightingSpiritSystem().GetSpiritCount();
            mSuipianSz.Text = uiBase.FormatValue(GameSystem.GetInstance().GetFightingSpiritSystem().GetSpiritChipCount());
            uiBase.mPiecesSZ.Text = mSuipianSz.Text;
            mSuipianSz.UserTag = GameSystem.GetInstance().GetFightingSpiritSystem().GetSpiritChipCount();
        }

        public void RefreshSpiritStorage()
        {
            List<SpiritData> bags = GameSystem.GetInstance().GetFightingSpiritSystem().GetSpiritBagList();
            // When there is no list, or there are more spirits than slots, the grid is left
            // exactly as it was.
            if (bags == null || bags.Count > mCvsBagList.Count) return;
            for (int i = 0; i < this.mCvsBagList.Count; i++)
            {
                UECanvas cvs = this.mCvsBagList[i] as UECanvas;
                // Every slot is emptied first, so slots past bags.Count end up empty; spirit i
                // goes into slot i at offset (8, 13) inside its canvas.
                cvs.RemoveAllChildren(true);
                if (i < bags.Count)
                {
                    FSItem item = new FSItem(uiBase);
                    item.SpiritInfo = bags[i];
                    item.X = 8.0f;
                    item.Y = 13.0f;
                    cvs.AddChild(item);
                }
            }
        }

        public UICompment GetItemComponent(int itemId)
        {
            // Only the first child of each slot is inspected. A non-empty slot whose first child
            // is not an FSItem, or has no mSpiritInfo, ends the whole search with null instead of
            // moving on to the next slot.
            for (int i = 0; i < this.mCvsBagList.Count; i++)
            {
                UECanvas cvs = this.mCvsBagList[i] as UECanvas;
                if (cvs.NumChildren > 0)
                {
                    FSItem item = cvs.GetChildAt(0) as FSItem;
                    if (item == null || item.mSpiritInfo == null) return null;
                    if (item.mSpiritInfo.itemId == itemId) return cvs;
                }
            }
            return null;
        }

        /// <summary>
        ///  转换一个元魂，只有动画
        /// </summary>
        /// <param name="response"></param>
        public bool ExecuteOneConvertFlyEffect(ConvertResponse response)
        {
            // Only the counter animation runs, and PlayCreditChangeEffect takes its numbers from
            // the live counts. The method always returns true.
            PlayCreditChangeEffect(response);
            return true;
        }

        /// <summary>
        /// 当转换完毕之后回调，删掉元魂
        /// </summary>
        /// <param name="sender"></param>
        public void ConvertSpiritActionStopCallback(IActionCompment sender)
        {
            // After Dispose mRoot is null, so a late action callback does nothing.
            if (mRoot == null) return;
            UICompment compment = sender as UICompment;
            if (compment != null)
            {
                compment.Visible = false;
                // The component is hidden and handed to the panel's removeList rather than removed
                // inside the callback.
                uiBase.removeList.Add(compment);
            }
        }

        /// <summary>
        /// 批量转换
        /// </summary>
        public void ProcessMsgOneKeyConvert(OneKeyConvertResponse response)
        {
            for (int j = 0; j < response.indices.Count; j++)
            {
                // The spirit is dropped from the system data while this method leaves the grid
                // untouched, so its widget can still be found by server index below.
                GameSystem.GetInstance().GetFightingSpiritSystem().RemoveBagSpiritInfo(response.indices[j]);
                FSItem item = GetBagSlotByServerPos(response.indices[j]);
                // Indices that have no matching widget, or only an empty one, are skipped without
                // an effect.
                if (item == null || item.IsEmpty()) continue;
                ConvertResponse featureResponse = new ConvertResponse();
                featureResponse.index = item.SpiritInfo.itemIndex;
                ExecuteOneConvertFlyEffect(featureResponse);
            }
        }
        /// <summary>
        /// 查找第一个空的背包格子
        /// </summary>
        /// <returns></returns>
        public short GetFirstNullGrid()
        {
            for (short i = 0; i < this.mCvsBagList.Count; i++)
            {
                // Returns the grid position of the first slot with no children, e.g. 3 if slots
                // 0–2 hold items and slot 3 is empty. Returns -1 when all slots are occupied.
                if (this.mCvsBagList[i].NumChildren == 0) return i;
            }
            return -1;
        }
        /// <summary>
        /// 查找指定格子的背套元魂控件
        /// </summary>
        /// <param name="serverPos"></param>
        /// <returns></returns>
        public FSItem GetBagSlotByServerPos(short serverPos)
        {
            // Matches on SpiritInfo.itemIndex, the server-side index, not on the slot's position
            // in the grid.
            for (int i = 0; i < mCvsBagList.Count; i++)
            {
                if (mCvsBagList[i].NumChildren > 0 && mCvsBagList[i].GetChildAt(0) is FSItem)
                {
                    FSItem item = mCvsBagList[i].GetChildAt(0) as FSItem;
                    if (item.SpiritInfo.itemIndex == serverPos) return item;
                }
            }
            return null;
        }

        public void RefreshOneBagSlot(short pos, SpiritData info)
        {
            // pos is a grid position. Out-of-range positions and null data are ignored, and an
            // empty slot is never filled: only an existing FSItem receives the new data.
            if (pos < 0 || pos >= mCvsBagList.Count || info == null) return;
            if (mCvsBagList[pos].NumChildren > 0 && mCvsBagList[pos].GetChildAt(0) is FSItem)
            {
                FSItem item = mCvsBagList[pos].GetChildAt(0) as FSItem;
                item.SpiritInfo = info; 
            }
        }

        public void UpdateNumHelper()
        {
            if (mSpiritNumHelper.Acitive)
            {
                // Each call samples the helper at the current real time, writes the interpolated
                // value back into the fighting-spirit system and redraws both labels. During an
                // animation the system count itself therefore steps through intermediate values.
                int value = mSpiritNumHelper.GetCurNumber(UnityEngine.Time.realtimeSinceStartup);
                GameSystem.GetInstance().GetFightingSpiritSystem().SetSpiritCount(value);
                this.updateSoulNumber();
            }

            if (mSpiritChipNumHelper.Acitive)
            {
                int value = mSpiritChipNumHelper.GetCurNumber(UnityEngine.Time.realtimeSinceStartup);
                GameSystem.GetInstance().GetFightingSpiritSystem().SetSpiritChipCount(value);
                this.updateSoulNumber();
            }
        }

        /// <summary>
        /// 播放货币获得的飘字效果
        /// </summary>
        public void PlayCreditChangeEffect(ConvertResponse flyData)
        {
            int oldValue = uiBase.GetSpiritCount();
            // UserTag holds the last displayed value. For example, if 100 is shown and the live
            // count is 150, a 100→150 animation starts with 1f passed as its last argument.
            if (oldValue != mHunYuanSZ.UserTag)
            {
                int startnumber = (int)mHunYuanSZ.UserTag;
                int endnumber = oldValue;
                mSpiritNumHelper.Start(UnityEngine.Time.realtimeSinceStartup, startnumber, endnumber, 1f);
            }

            int oldValue2 = uiBase.GetSpiritChipCount();
            if (oldValue2 != mSuipianSz.UserTag)
            {
                int startnumber = (int)mSuipianSz.UserTag;
                int endnumber = oldValue2;
                // Chip changes pass 0.1f and also play the fullproperty sound; spirit changes play
                // no sound.
                mSpiritChipNumHelper.Start(UnityEngine.Time.realtimeSinceStartup, startnumber, endnumber, 0.1f);
                SoundManager.GetInstance().PlaySound("fullproperty");
            }
        }

        public void RefreshOneKeyConvertButton()
        {
        }

        public void setView(DisplayNode node)
        {
            // Whatever the container showed before is replaced by node.
            CvsContainer.RemoveAllChildren(false);
            CvsContainer.AddChild(node);
        }
        #region IRefreshData
        public void RequestData(byte flag = 0)
        {
            
        }
        #endregion
        public override void Dispose()
        {
            // References are dropped first. Then each slot loses its children, leaves its parent
            // and is disposed, after which the list is cleared and base.Dispose runs.
            mRoot = null;
            CvsContainer = null;
            Cvs_beibao = null;
            if (CvsBag_Templete != null)
            {
                CvsBag_Templete.Dispose();
                CvsBag_Templete = null;
            }
            mSpiritNumHelper = null;
            mSpiritChipNumHelper = null;
            this.uiBase = null;

            if (mYijianzhuanhua != null)
            {
                mYijianzhuanhua.OnTouchClick = null;
                mYijianzhuanhua = null;
            }

            if (mBtn_yijianzhaohuan != null)
            {
                mBtn_yijianzhaohuan.OnTouchClick = null;
                mBtn_yijianzhaohuan = null;
            }
            for (int i = 0; i < mCvsBagList.Count; i++)
            {
                mCvsBagList[i].RemoveAllChildren(true);
                mCvsBagList[i].RemoveFromParent(true);
                mCvsBagList[i].Dispose();
                mCvsBagList[i] = null;
            }
            mCvsBagList.Clear();
            mCvsBagList = null;
            base.Dispose();
        }

    }
}

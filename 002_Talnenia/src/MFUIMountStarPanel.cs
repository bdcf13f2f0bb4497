/*
 * Runs a mount star panel: it loads a GUI layout, shows the given mount's name, picture, quality
 * frame, stars, attributes and battle value, and lets the user pick spall items toward the next
 * star. OnClickMount is the entry point; it fills mSpallDatas and mSpallCostMap, and the scroll
 * pan then gets row canvases from EnterSpallChild and hands them back through RemoveSpallChild.
 * Taps, or long presses repeated in Update, change per-item counts and the running total
 * mAddSpallNum, which showPercent draws as a gauge. The break button sends mSpallCostMap through
 * MountsSystem, and HandleBreakMount applies the reply and redraws through OnClickMount.
 */
using System;
using System.Collections.Generic;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Display;
using CommonUI.Gemo;
using Talnenia;
using CommonUI.Node;
using Talnenia.Net;
using CommonUI.Editor;

public class MFUIMountStarPanel : MFUIFormBase
{
    private const string cRoothPathName = "/ui_edit/xml/mount/UI_mounttupo.gui.xml";

    private UERoot mRoot;
    private MountsSystem mMountsSystem;
    private UEScrollPan mSuipianScrollPan;
    /// <summary>
    /// Pool of row canvases not currently shown by the scroll pan; EnterSpallChild takes from its
    /// front and RemoveSpallChild appends to it.
    /// </summary>
    private List<UECanvas> mScrSpallList = new List<UECanvas>();
    /// <summary>
    /// Spall items laid out in rows of six for the scroll pan; padded with empty entries to at
    /// least twelve.
    /// </summary>
    private List<ItemBase> mSpallDatas = new List<ItemBase>();
    /// <summary>
    /// Item id to the number of pieces chosen for the next break request; only items that were
    /// owned when the data was built have keys.
    /// </summary>
    private Dictionary<int, int> mSpallCostMap = new Dictionary<int, int>();

    Mount mMountInfo;
    int mMountId;


    /// <summary>
    /// Pieces already counted toward the next star when the data was built (from getCostNum);
    /// removals never take the total below this.
    /// </summary>
    private int mCostSpallNum;
    /// <summary>
    /// Running total of already-counted plus newly chosen pieces; adding stops once it equals the
    /// mount's getBreakSpall value.
    /// </summary>
    private int mAddSpallNum;
    /// <summary>
    /// Pieces needed for the next star; showPercent treats zero as no further star.
    /// </summary>
    private int mNeedSpallNum;
    private bool mIsUpStar;

    /// <summary>
    /// Suffix appended to every attribute name in showAttribute and showNextStarAttribute, read
    /// once from the game dictionary.
    /// </summary>
    string groupLang;

    private UEImageBox mSpallPageUp;
    private UEImageBox mSpallPageDown;
    private UELabel mLabelMountName;
    private UEGauge mSuipianGauge;
    private UETextButton mBtnBreak;
    private UELabel mBreakTip;
    private UELabel mLabelStarMax;
    private UEImageBox mMountBigPic;
    private UEImageBox mSeriesImg;
    private UELabel mLabelStrength;

    public MFUIMountStarPanel()
    {
        // LoadFile must run before Init because FindCompment looks up every control inside mRoot.
        isUpdate = false;
        LoadFile();
        Init();
    }

    private void LoadFile()
    {
        TouchStopHere = false;
        TouchPassHere = true;
        // Read at construction, so a missing "mountAttrGrowup" entry fails here rather than when
        // attributes are drawn.
        groupLang = ItemManager.getInstance.gameDictMap["mountAttrGrowup"][1];
        mRoot = UIEditor.Instance.CreateFromFile(cRoothPathName) as UERoot;
        AddChild(mRoot);
    }

    public override void Init()
    {
        FindCompment();

        mMountsSystem = GameSystem.GetGameSystem<MountsSystem>();




        // Plain assignment replaces any handler already set on the system rather than adding to
        // it; UnInit sets it back to null.
        mMountsSystem.OnBreakMountEvent = HandleBreakMount;
        InitSpallScrollPan();
    }

    protected override void FindCompment()
    {
        mLabelMountName = mRoot.GetUI("Txt_mingcheng") as UELabel;
        mLabelStrength = mRoot.GetUI("Txt_zhanli") as UELabel;

        // Text for the label that showPercent shows when no further star is needed.
        string temp = ItemManager.getInstance.gameDictMap.getValue("mountStarError", "gameDictMap1").getValue(1, "gameDictMap2");

        mLabelStarMax = mRoot.GetUI("Txt_pinzhitiaojian") as UELabel;
        mLabelStarMax.Text = temp;

        mSpallPageUp = mRoot.GetUI("Img_shangfan1") as UEImageBox;
        mSpallPageDown = mRoot.GetUI("Img_xiafan1") as UEImageBox;
        // Page arrows start hidden; StopSpallScrollPan shows them once the scroll pan reports a
        // position.
        mSpallPageUp.Visible = false;
        mSpallPageDown.Visible = false;


        mBtnBreak = mRoot.GetUI("Btn_polian") as UETextButton;
        mBtnBreak.OnTouchClick = OnClick_Break;

        mSuipianGauge = mRoot.GetUI("Gg_suipian") as UEGauge;
        findAttributeGroup();
        findCard();
    }

    private void findAttributeGroup()
    {
        // Four attribute rows, whose controls are named with the suffixes 1 to 4.
        for (int i = 0; i < 4; i++)
        {
            string atrName = cAttributeNmae + (i + 1).ToString();
            string atrValue = cAttribute + (i + 1).ToString();
            string atrNextStarImg = cNextStarImag + (i + 1).ToString();
            string atrGroup = cGroup + (i + 1).ToString();
            mLabelAttributeName[i] = mRoot.GetUI(atrName) as UELabel;
            mLabelAttribute[i] = mRoot.GetUI(atrValue) as UELabel;
            nextStarImg[i] = mRoot.GetUI(atrNextStarImg) as UEImageBox;
            mLabelGroup[i] = mRoot.GetUI(atrGroup) as UELabel;
        }
    }

    private const string cAttributeNmae = "Txt_shuxing";
    private const string cAttribute = "Txt_dangqianchengzhang";
    private const string cNextStarImag = "Img_jiantou";
    private const string cGroup = "Txt_shengjichengzhang";


    UELabel[] mLabelAttributeName = new UELabel[4];
    UELabel[] mLabelAttribute = new UELabel[4];
    UEImageBox[] nextStarImg = new UEImageBox[4];
    UELabel[] mLabelGroup = new UELabel[4];
    string starImageName = "Img_xingjie";
    string statrActivityName = "Eff_daijihuo";
    string statrRisingName = "Eff_shengxing";

    UEImageBox[] mImgQuanityLv = new UEImageBox[(int)MountConstValue.cQualityCount];
    UEImageBox[] mSeriesImage = new UEImageBox[MountConstValue.cSeriesLength];
    UEImageBox[] mStarImageBox = new UEImageBox[MountConstValue.cStarLength];
    UEImageBox[] mActivateImageBox = new UEImageBox[MountConstValue.cStarEffect];
    UEImageBox[] mRisingImageBox = new UEImageBox[MountConstValue.cStarEffect];

    private void findCard()
    {
        // Only quality slots 2 to 5 have a frame image; showQuality skips the null slots, so those
        // qualities show no frame.
        mImgQuanityLv[0] = null;
        mImgQuanityLv[1] = null;
        mImgQuanityLv[2] = mRoot.GetUI("Img_lvdi") as UEImageBox;
        mImgQuanityLv[3] = mRoot.GetUI("Img_landi") as UEImageBox;
        mImgQuanityLv[4] = mRoot.GetUI("Img_zidi") as UEImageBox;
        mImgQuanityLv[5] = mRoot.GetUI("Img_chengdi") as UEImageBox;
        mImgQuanityLv[6] = null;
        mImgQuanityLv[7] = null;

        mMountBigPic = mRoot.GetUI("Img_huanshou") as UEImageBox;
        mSeriesImg = mRoot.GetUI("Img_xibie") as UEImageBox;


        // Star images are named from 1, so array index i maps to name suffix i + 1.
        for (int i = 0; i < MountConstValue.cStarLength; i++)
        {
            string materialIconPic = starImageName + (i + 1).ToString();
            mStarImageBox[i] = mRoot.GetUI(materialIconPic) as UEImageBox;
        }

        // Each star effect slot has an activate image and a rising image with the same suffix.
        for (int i = 0; i < MountConstValue.cStarEffect; i++)
        {
            string activatePic = statrActivityName + (i + 1).ToString();
            string risingPic = statrRisingName + (i + 1).ToString();

            mActivateImageBox[i] = mRoot.GetUI(activatePic) as UEImageBox;
            mRisingImageBox[i] = mRoot.GetUI(risingPic) as UEImageBox;
        }
    }

    private void setBtnBreak(bool isEnable)
    {
        // Both flags are set so that Disable and Enable always disagree.
        mBtnBreak.Disable = !isEnable;
        mBtnBreak.Enable = isEnable;
    }

    /// <summary>
    /// 初始化碎片滚动区域
    /// </summary>
    private void InitSpallScrollPan()
    {
        // The template itself stays hidden; only its clones are shown and recycled.
        UECanvas MaterialIconByScq = mRoot.GetUI("Cvs_suipian") as UECanvas;
        MaterialIconByScq.Visible = false;
        // Builds three row canvases, indices 0 to 2, that are reused for every visible row.
        for (int list = 0; list <= 2; list++)
        {
            UECanvas tempSpall = MaterialIconByScq.Clone() as UECanvas;
            // Even and odd rows get different backgrounds; SetSpallRow sets this again whenever a
            // canvas is given a new row.
            if (list % 2 == 0)
            {
                tempSpall.GetUI("Img_ditu1").Visible = true;
                tempSpall.GetUI("Img_ditu2").Visible = false;
            }
            else
            {
                tempSpall.GetUI("Img_ditu1").Visible = false;
                tempSpall.GetUI("Img_ditu2").Visible = true;
            }
            tempSpall.Visible = true;
            // Each row holds six cells, suffixed 1 to 6, and each cell's add and remove buttons
            // get tap, long-press and release handlers.
            for (int i = 1; i <= 6; i++)
            {
                string cavansBigIndex = "Cvs_suipian" + i.ToString();
                UECanvas cavansSmall = tempSpall.GetUI(cavansBigIndex) as UECanvas;
                cavansSmall.OnTouchClick = OnSpallClick;

                String inName = "Btn_fangru" + i.ToString();
                UETextButton add = cavansSmall.GetUI(inName) as UETextButton;
                add.OnTouchClick = OnAddSpallClick;
                add.OnLongTouch = OnLongAddClick_Spall;
                add.OnTouchOut = OnEndAddClick_Spall;
                add.OnTouchEnd = OnEndAddClick_Spall;


                String removeName = "Btn_quxiao" + i.ToString();
                UETextButton remove = cavansSmall.GetUI(removeName) as UETextButton;
                remove.OnTouchClick = OnSubSpallClick;
                remove.OnLongTouch = OnLongSubClick_Spall;
                remove.OnTouchOut = OnEndSubClick_Spall;
                remove.OnTouchEnd = OnEndSubClick_Spall;
                // Remove buttons stay hidden until at least one piece of that cell's item is
                // added.
                remove.Visible = false;
            }
            mScrSpallList.Add(tempSpall);
        }
    }
    /// <summary>
    /// 初始化碎片滚动区域数据
    /// </summary>
    private void InitSpallScrollData(Int16 costNum)
    {
        mSpallDatas.Clear();
        mSpallCostMap.Clear();
        Dictionary<int, ItemBase> allSpall = RoleDataManager.getInstance().getAllMountSapllMap();
        setBtnBreak(false);
        foreach (KeyValuePair<int, ItemBase> kv in allSpall)
        {
            int itemid = kv.Key;
            ItemBase item = kv.Value;
            // The mount's own spall id and items with no pieces are left out; every kept item
            // starts at zero chosen pieces.
            if (itemid != mMountInfo.getSpallId() && item.getItemNum() > 0)
            {
                mSpallDatas.Add(kv.Value);
                mSpallCostMap.Add(itemid, 0);
            }
        }

        // Pads the list to twelve entries, two full rows; for example five owned items get seven
        // empty entries. The padding uses the mount's own spall id, which has no key in
        // mSpallCostMap, but its zero count stops the add and remove handlers before any map
        // lookup.
        for (int i = mSpallDatas.Count; i < 12; i++)
        {
            ItemBase item = new ItemBase(mMountInfo.getSpallId());
            item.setItemNum(0);
            mSpallDatas.Add(item);
        }

        // Both counts start at the already-counted amount, so a mount with 3 counted and needing
        // 10 can take up to 7 more pieces.
        mAddSpallNum = mCostSpallNum = costNum;
        showBreakNeed(mCostSpallNum, mNeedSpallNum);
    }
    /// <summary>
    /// 创建碎片滚动组件
    /// </summary>
    private void CreateSpallScrollPan()
    {
        // Rounds up to whole rows of six: 13 items give 2 full rows plus a remainder of 1, so 3
        // rows.
        int maxCol = mSpallDatas.Count / 6;
        int colEx = mSpallDatas.Count % 6;
        maxCol = colEx > 0 ? maxCol + 1 : maxCol;

        // The first call wires the scroll callbacks and sizes the pan from the template canvas;
        // later calls only reset the row count.
        if (null == mSuipianScrollPan)
        {
            UECanvas MaterialIconByScq = mRoot.GetUI("Cvs_suipian") as UECanvas;
            mSuipianScrollPan = mRoot.GetUI("Spn_huadong1") as UEScrollPan;
            mSuipianScrollPan.OnChildEnterBounds = EnterSpallChild;
            mSuipianScrollPan.OnChildExitBounds = RemoveSpallChild;
            mSuipianScrollPan.OnStop = StopSpallScrollPan;
            mSuipianScrollPan.Initialize(MaterialIconByScq.Width, MaterialIconByScq.Height, maxCol, 1);
        }
        else
        {
            mSuipianScrollPan.SetRows(maxCol, true);
        }
    }
    /// <summary>
    /// 设置碎片滚动信息
    /// </summary>
    /// <param name="colIndex">滚动行</param>
    private void SetSpallRow(UECanvas bigCanvas, int colIndex)
    {
        // Alternates the row background by parity, matching the pattern used when the canvases
        // were cloned.
        if (colIndex % 2 == 0)
        {
            bigCanvas.GetUI("Img_ditu1").Visible = true;
            bigCanvas.GetUI("Img_ditu2").Visible = false;
        }
        else
        {
            bigCanvas.GetUI("Img_ditu1").Visible = false;
            bigCanvas.GetUI("Img_ditu2").Visible = true;
        }

        // Row colIndex shows items colIndex*6 through colIndex*6+5; row 1 shows items 6 to 11.
        // Cells past the end of the list are left as they were.
        for (int rowIndex = colIndex * 6, col = 1; rowIndex < mSpallDatas.Count && col <= 6; col++, rowIndex++)
        {
            SetSpallButtonInfo(bigCanvas, col.ToString(), mSpallDatas[rowIndex]);
        }
    }
    /// <summary>
    /// 设置碎片格子信息
    /// </summary>
    /// <param name="bigCanvas">一行的画布</param>
    /// <param name="indexName">格子索引 如 Cvs_suipian1 中的 1</param>
    /// <param name="materialInfo">碎片物品</param>
    private void SetSpallButtonInfo(UECanvas bigCanvas, String indexName, ItemBase materialInfo)
    {
        String cavansSmallIndex = "Cvs_suipian" + indexName;
        String numIndex = "Txt_shuliang" + indexName;
        String removeIndex = "Btn_quxiao" + indexName;
        String ItemIconIndex = "Img_suipianicon" + indexName;

        // The cell is shown and its remove button hidden on every refill, and the count label
        // shows only the owned count, so a recycled row does not show chosen counts.
        UECanvas suipian = bigCanvas.GetUI(cavansSmallIndex) as UECanvas;
        suipian.Visible = true;
        UETextButton remove = suipian.GetUI(removeIndex) as UETextButton;
        remove.Visible = false;

        UELabel number = suipian.GetUI(numIndex) as UELabel;

        int mMaterialItemId = materialInfo.getItemId();
        int itemNumsed = materialInfo.getItemNum();

        UEImageBox ItemIcon = bigCanvas.GetUI(ItemIconIndex) as UEImageBox;
        // Items with pieces show their count and an icon loaded by item id; empty entries show
        // neither.
        if (itemNumsed > 0)
        {
            number.Text = itemNumsed.ToString();
            Image materialIconPic = MFUICommon.CreateImage(mMaterialItemId.ToString(), "/Icon/", ".png");
            ItemIcon.Visible = true;
            ItemIcon.SetImage(materialIconPic, null);
        }
        else
        {
            number.Text = string.Empty;
            ItemIcon.Visible = false;
        }
    }

    /// <summary>
    /// Sets only visibility and the count text, without touching the icon or remove button.
    /// </summary>
    private void SetSpallButtonInfo(UECanvas suipian, UELabel number, ItemBase materialInfo)
    {
        suipian.Visible = true;

        int mMaterialItemId = materialInfo.getItemId();
        int itemNum = materialInfo.getItemNum();

        if (itemNum > 0)
        {
            number.Text = itemNum.ToString();
        }
        else
        {
            number.Text = string.Empty;
        }
    }

    /// <summary>
    /// 获取进入区域视图的可视子
    /// </summary>
    private UECanvas EnterSpallChild(int gx, int gy)
    {
        // Returns null when no pooled canvas is left or the requested index fails the check, so
        // the scroll pan gets no child for that row.
        if (mScrSpallList.Count > 0 && gy < mSpallDatas.Count)
        {
            // The canvas is filled before leaving the pool, and RemoveSpallChild adds it back when
            // its row scrolls out.
            UECanvas result = mScrSpallList[0];
            //设置
            SetSpallRow(result, gy);
            mScrSpallList.RemoveAt(0);
            return result;
        }
        return null;
    }
    /// <summary>
    /// 脱离区域视图的可视子
    /// </summary>
    private void RemoveSpallChild(int gx, int gy, DisplayNode obj)
    {
        UECanvas cs = obj as UECanvas;
        mScrSpallList.Add(cs);
    }
    /// <summary>
    /// 停止滚动
    /// </summary>
    private void StopSpallScrollPan(DisplayNode sender)
    {
        UIScrollPan.ScrollPosition pos = (sender as UEScrollPan).GetScrollPosition();

        // Head shows only the down arrow, Tail only the up arrow, None both, and Both neither.
        if (pos == UIScrollPan.ScrollPosition.Head)
        {
            mSpallPageUp.Visible = false;
            mSpallPageDown.Visible = true;
        }
        else if (pos == UIScrollPan.ScrollPosition.Tail)
        {
            //已经滚动到后面
            mSpallPageUp.Visible = true;
            mSpallPageDown.Visible = false;
        }
        else if (pos == UIScrollPan.ScrollPosition.None)
        {
            mSpallPageUp.Visible = true;
            mSpallPageDown.Visible = true;
        }
        else if (pos == UIScrollPan.ScrollPosition.Both)
        {
            //对不动
            mSpallPageUp.Visible = false;
            mSpallPageDown.Visible = false;
        }
    }

    /// <summary>
    /// 添加材料
    /// </summary>
    private void OnAddSpallClick(DisplayNode sender)
    {
        // Adding is only allowed for a mount the user owns.
        if (!mMountInfo.getIsHave()) { return; }

        UIScrollPan mScollMaterialIcon = (UIScrollPan)mRoot.GetUI("Spn_huadong1");

        //获取画布的y坐标
        Point2D indexByGrid = mScollMaterialIcon.GetChildIndexInView(sender.Parent.Parent);
        int indexBig = (int)indexByGrid.y;//大画布[Cvs_suipian_div1]
        UETextButton stepType = sender as UETextButton;//添加按钮 [Btn_fangru1]
        string indexSmallText = stepType.EditName;
        // The cell number is the last character of the button's edit name, so cell names must end
        // in a single digit, 1 to 6.
        String indexSmall = indexSmallText.Substring(indexSmallText.Length - 1);//小画布的索引
        int rowIndex = int.Parse(indexSmall);

        // Row 1 and button Btn_fangru4 give 1*6 + 3 = 9, the tenth data entry.
        int getPosition = (indexBig * 6) + (rowIndex - 1);
        if (getPosition >= mSpallDatas.Count)
        {
            UnityEngine.Debug.LogError("spall err");
            return;
        }
        ItemBase spallBase = mSpallDatas[getPosition];
        // Empty entries, including the padding, cannot be added.
        if (spallBase.getItemNum() <= 0)
        {
            return;
        }

        int spallBaseId = spallBase.getItemId();
        int costSpall = mSpallCostMap[spallBaseId];
        int haveNum = spallBase.getItemNum();
        // Stops when every owned piece of this item is already chosen or the total has reached the
        // number needed for the break.
        if (costSpall >= haveNum || mAddSpallNum == mMountInfo.getBreakSpall())
        {
            return;
        }

        costSpall++;
        mAddSpallNum++;

        mSpallCostMap[spallBaseId] = costSpall;

        UECanvas canvasSmall = sender.Parent as UECanvas;//索引1的画布
        UELabel textLool = canvasSmall.GetUI("Txt_shuliang" + rowIndex.ToString()) as UELabel;
        if (costSpall > 0)
        {
            // Shows chosen over owned, for example "2/5".
            textLool.Text = costSpall.ToString() + "/" + haveNum.ToString();
        }
        else
        {
            textLool.Text = haveNum.ToString();
        }

        showBreakNeed(mAddSpallNum, mNeedSpallNum);



        // Any added piece enables the break button and shows this cell's remove button.
        setBtnBreak(true);
        String removeIndex = "Btn_quxiao" + indexSmall;
        UETextButton remove = canvasSmall.GetUI(removeIndex) as UETextButton;
        remove.Visible = true;

    }

    private void OnLongAddClick_Spall(DisplayNode sender)
    {
        if (!mMountInfo.getIsHave()) { return; }

        UIScrollPan mScollMaterialIcon = (UIScrollPan)mRoot.GetUI("Spn_huadong1");

        //获取画布的y坐标
        Point2D indexByGrid = mScollMaterialIcon.GetChildIndexInView(sender.Parent.Parent);
        int indexBig = (int)indexByGrid.y;//大画布[Cvs_suipian_div1]
        UETextButton stepType = sender as UETextButton;//添加按钮 [Btn_fangru1]
        string indexSmallText = stepType.EditName;
        String indexSmall = indexSmallText.Substring(indexSmallText.Length - 1);//小画布的索引
        int rowIndex = int.Parse(indexSmall);

        int getPosition = (indexBig * 6) + (rowIndex - 1);
        if (getPosition >= mSpallDatas.Count)
        {
            UnityEngine.Debug.LogError("spall err");
            return;
        }
        // Stored in fields rather than locals because Update keeps stepping this item while the
        // button is held.
        spallBase = mSpallDatas[getPosition];
        if (spallBase.getItemNum() <= 0)
        {
            return;
        }

        int spallBaseId = spallBase.getItemId();
        int costSpall = mSpallCostMap[spallBaseId];
        int haveNum = spallBase.getItemNum();
        if (costSpall >= haveNum || mAddSpallNum == mMountInfo.getBreakSpall())
        {
            return;
        }

        // The count label and remove button are kept so Update can change them on each repeat.
        UECanvas canvasSmall = sender.Parent as UECanvas;//索引1的画布
        numText = canvasSmall.GetUI("Txt_shuliang" + rowIndex.ToString()) as UELabel;

        String removeIndex = "Btn_quxiao" + indexSmall;
        closeButton = canvasSmall.GetUI(removeIndex) as UETextButton;

        // No piece is added here; Update adds the first one once 0.1 seconds of holding have
        // passed.
        isUpdate = true;
        isAdd = true;
    }

    private void OnEndAddClick_Spall(DisplayNode sender)
    {
        // Releasing or leaving the add button stops the repeat and resets the timer so the next
        // hold waits the full interval again.
        isUpdate = false;
        isAdd = false;
        timeLeft = 0;

    }
    bool isAdd;
    bool isSub;
    bool isUpdate;
    float timeLeft;
    ItemBase spallBase;
    UELabel numText;
    UETextButton closeButton;
    int updateTimes = 0;


    /// <summary>
    /// update
    /// </summary>
    protected override void Update(float deltaTime)
    {
        // Repeats the add or remove step about every 0.1 seconds while a long press is active,
        // using spallBase, numText and closeButton stored by the long-press handlers.
        if (isUpdate)
        {
            // Ends the repeat if the mount is no longer owned or the held item has no pieces.
            if (!mMountInfo.getIsHave())
            {
                isUpdate = false;
                isAdd = false;
                isSub = false;
                return;
            }
            if (spallBase.getItemNum() <= 0)
            {
                isUpdate = false;
                isAdd = false;
                isSub = false;
                return;
            }

            // Time accumulates across frames; at about 0.0167 seconds per frame a step happens
            // roughly every six frames.
            timeLeft += deltaTime;
            if (timeLeft < 0.1)
            {
                return;
            }
            timeLeft = 0;

            int spallBaseId = spallBase.getItemId();
            int costSpall = mSpallCostMap[spallBaseId];
            int haveNum = spallBase.getItemNum();
            // The per-item and total cap check runs before either branch, so hitting a cap ends
            // the repeat whether it was adding or removing.
            if (costSpall >= haveNum || mAddSpallNum == mMountInfo.getBreakSpall())
            {
                timeLeft = 0;
                isUpdate = false;
                isAdd = false;
                isSub = false;
                return;
            }

            if (isAdd)
            {
                costSpall++;
                mAddSpallNum++;
                mSpallCostMap[spallBaseId] = costSpall;
                if (costSpall > 0)
                {
                    numText.Text = costSpall.ToString() + "/" + haveNum.ToString();
                }
                else
                {
                    numText.Text = haveNum.ToString();
                }

                showBreakNeed(mAddSpallNum, mNeedSpallNum);
                setBtnBreak(true);
                closeButton.Visible = true;
            }
            else if (isSub)
            {
                // At the floor the step is skipped but isUpdate stays set, so Update keeps
                // checking each interval until release.
                if (mAddSpallNum <= 0 || mAddSpallNum <= mCostSpallNum || costSpall <= 0)
                {
                    return;
                }

                costSpall--;
                mAddSpallNum--;
                mSpallCostMap[spallBaseId] = costSpall;
                if (costSpall > 0)
                {
                    numText.Text = costSpall.ToString() + "/" + haveNum.ToString();
                }
                else
                {
                    numText.Text = haveNum.ToString();
                }

                showBreakNeed(mAddSpallNum, mNeedSpallNum);
                // The remove button is hidden and the repeat ends once this item has none chosen
                // or the total is back to the already-counted amount.
                if (mSpallCostMap[spallBaseId] == 0 || mAddSpallNum == mCostSpallNum)
                {
                    closeButton.Visible = false;
                    timeLeft = 0;
                    isUpdate = false;
                    isSub = false;
                }

                // With nothing newly chosen the break button is disabled again.
                if (mAddSpallNum == mCostSpallNum)
                {
                    setBtnBreak(false);
                }
            }
            else
            {
                // isUpdate set without isAdd or isSub does nothing except clear itself here.
                timeLeft = 0;
                isUpdate = false;
            }
        }
    }


    /// <summary>
    /// 移除材料
    /// </summary>
    private void OnSubSpallClick(DisplayNode sender)
    {
        if (!mMountInfo.getIsHave()) { return; }

        UIScrollPan mScollMaterialIcon = (UIScrollPan)mRoot.GetUI("Spn_huadong1");
        //获取画布的y坐标
        Point2D indexByGrid = mScollMaterialIcon.GetChildIndexInView(sender.Parent.Parent);
        int indexBig = (int)indexByGrid.y;//大画布[Cvs_suipian_div1]
        UETextButton stepType = sender as UETextButton;//移除按钮 [Btn_quxiao1]
        string indexSmallText = stepType.EditName;

        String indexSmall = indexSmallText.Substring(indexSmallText.Length - 1);//小画布的索引
        int rowIndex = int.Parse(indexSmall);

        int getPosition = (indexBig * 6) + (rowIndex - 1);
        if (getPosition >= mSpallDatas.Count)
        {
            UnityEngine.Debug.LogError("spall err");
            return;
        }
        ItemBase spallBase = mSpallDatas[getPosition];
        if (spallBase.getItemNum() <= 0)
        {
            return;
        }
        int spallBaseId = spallBase.getItemId();
        int costSpall = mSpallCostMap[spallBaseId];
        int haveNum = spallBase.getItemNum();
        // The floor is mCostSpallNum: with 3 already counted and 2 added, two removals bring the
        // total back to 3 and further taps do nothing.
        if (mAddSpallNum <= 0 || mAddSpallNum <= mCostSpallNum || costSpall <= 0)
        {
            return;
        }

        costSpall--;
        mAddSpallNum--;
        mSpallCostMap[spallBaseId] = costSpall;

        UECanvas canvasSmall = sender.Parent as UECanvas;//索引1的画布
        UELabel textLool = canvasSmall.GetUI("Txt_shuliang" + rowIndex.ToString()) as UELabel;
        if (costSpall > 0)
        {
            textLool.Text = costSpall.ToString() + "/" + haveNum.ToString();
        }
        else
        {
            textLool.Text = haveNum.ToString();
        }

        showBreakNeed(mAddSpallNum, mNeedSpallNum);
        if (mSpallCostMap[spallBaseId] == 0 || mAddSpallNum == mCostSpallNum)
        {
            // Hides the tapped remove button itself once its item has none chosen or nothing newly
            // chosen remains.
            sender.Visible = false;
        }

        if (mAddSpallNum == mCostSpallNum)
        {
            setBtnBreak(false);
        }
    }

    private void OnLongSubClick_Spall(DisplayNode sender)
    {
        if (!mMountInfo.getIsHave()) { return; }

        UIScrollPan mScollMaterialIcon = (UIScrollPan)mRoot.GetUI("Spn_huadong1");
        //获取画布的y坐标
        Point2D indexByGrid = mScollMaterialIcon.GetChildIndexInView(sender.Parent.Parent);
        int indexBig = (int)indexByGrid.y;//大画布[Cvs_suipian_div1]
        UETextButton stepType = sender as UETextButton;//移除按钮 [Btn_quxiao1]
        // Kept so Update can hide this button when a repeated removal reaches the floor.
        closeButton = stepType;
        string indexSmallText = stepType.EditName;

        String indexSmall = indexSmallText.Substring(indexSmallText.Length - 1);//小画布的索引
        int rowIndex = int.Parse(indexSmall);

        int getPosition = (indexBig * 6) + (rowIndex - 1);
        if (getPosition >= mSpallDatas.Count)
        {
            UnityEngine.Debug.LogError("spall err");
            return;
        }
        spallBase = mSpallDatas[getPosition];
        if (spallBase.getItemNum() <= 0)
        {
            return;
        }

        int spallBaseId = spallBase.getItemId();
        int costSpall = mSpallCostMap[spallBaseId];
        int haveNum = spallBase.getItemNum();
        if (mAddSpallNum <= 0 || mAddSpallNum <= mCostSpallNum || costSpall <= 0)
        {
            return;
        }

        // Unlike the long-press add, one piece is removed immediately, before the repeat starts.
        costSpall--;
        mAddSpallNum--;
        mSpallCostMap[spallBaseId] = costSpall;

        UECanvas canvasSmall = sender.Parent as UECanvas;//索引1的画布
        numText = canvasSmall.GetUI("Txt_shuliang" + rowIndex.ToString()) as UELabel;
        if (costSpall > 0)
        {
            numText.Text = costSpall.ToString() + "/" + haveNum.ToString();
        }
        else
        {
            numText.Text = haveNum.ToString();
        }

        showBreakNeed(mAddSpallNum, mNeedSpallNum);

        if (mSpallCostMap[spallBaseId] == 0 || mAddSpallNum == mCostSpallNum)
        {
            sender.Visible = false;
        }

        if (mAddSpallNum == mCostSpallNum)
        {
            setBtnBreak(false);
        }

        // The repeat is started even when the step above just reached the floor, in which case
        // Update stops it on its next step through the cap check or skips through the floor check.
        isUpdate = true;
        isSub = true;
    }

    private void OnEndSubClick_Spall(DisplayNode sender)
    {
        // Stops the repeat on release or touch out and resets the timer.
        isUpdate = false;
        isSub = true;
        timeLeft = 0;
    }

    /// <summary>
    /// 点击碎片信息
    /// </summary>
    private void OnSpallClick(DisplayNode sender)
    {
        UECanvas sendDo = sender as UECanvas;

        string name = sendDo.EditName;

    }


    /// <summary>
    /// 进阶处理
    /// </summary>
    private void HandleBreakMount(MountBreakResponse response)
    {
        // Only the POLIAN reply changes state; JINJIE and any other kind are ignored.
        switch ((BREAK_KIND)response.Opt())
        {
            case BREAK_KIND.POLIAN:
                // Chosen pieces are dropped, and the server's counted amount and star count are
                // written into the mount before the panel is rebuilt.
                mSpallCostMap.Clear();
                Int16 cost = response.costNum;
                mMountInfo.setCostNum(cost);
                byte star = response.star;
                mMountInfo.setStar(star);
                // The flag makes showStar play the rising effect once for the new star.
                if (response.isUpStar > 0)
                {
                    mIsUpStar = true;
                }
                // Rebuilds the whole panel from the updated mount, which resets the list, counts
                // and gauge.
                OnClickMount(mMountInfo);
                break;
            case BREAK_KIND.JINJIE:
            default:
                break;
        }
    }

    private void OnClick_Break(DisplayNode sender)
    {
        // Sends the full map, including items left at zero chosen pieces.
        mMountsSystem.RequestBreakMount(mMountId, mSpallCostMap);
    }

    /// <summary>
    /// Order matters: showMountDetial draws the mount, InitSpallScrollData resets counts and
    /// updates the gauge, then CreateSpallScrollPan sizes the rows from the new list.
    /// </summary>
    public void OnClickMount(Mount mount)
    {
        Visible = true;
        mMountInfo = mount;
        mMountId = mMountInfo.getMountId();
        mNeedSpallNum = mMountInfo.getBreakSpall();
        showMountDetial(mount);
        InitSpallScrollData(mMountInfo.getCostNum());
        CreateSpallScrollPan();
    }

    private void showSeries(int series)
    {
        // The series number is appended to a fixed prefix to form the image file name.
        string mountSeries = "9000010" + series;
        Image mountImg = MFUICommon.CreateImage(mountSeries, "/dynamic/huanshou/", ".png");
        mSeriesImg.SetImage(mountImg, null);
    }





    private void showMountDetial(Mount mount)
    {
        Visible = true;
        mMountInfo = mount;
        mMountId = mount.getMountId();
        mMountId = mMountInfo.getMountId();
        mNeedSpallNum = mMountInfo.getBreakSpall();

        mLabelMountName.Text = mount.getName();
        byte quality = mount.getColor();
        mLabelMountName.SetTextColor(TextConstant.GetColorByItemLv(quality));


        showSeries(mount.getSeries());


        string largerPic = mount.getPic();


        Image largerPicAsset = MFUICommon.CreateImage(largerPic, "/dynamic/huanshou/", ".png");
        mMountBigPic.SetImage(largerPicAsset, null);

        // Visibility set here is set again when OnClickMount goes on to InitSpallScrollData, whose
        // showPercent call decides the button from the needed count.
        mBtnBreak.Visible = mount.getIsHave();

        showQuality(quality);
        showStar(mount);
        showAttribute(mount);
        showBattle(mount);
    }



    private void showPercent(int mountSplitNum, int needSplitNum)
    {
        // A needed count of zero hides the gauge and break button and shows the label with the
        // dictionary text instead.
        if (needSplitNum == 0)
        {
            mSuipianGauge.Visible = false;
            mBtnBreak.Visible = false;
            mLabelStarMax.Visible = true;
            return;
        }
        mLabelStarMax.Visible = false;
        mBtnBreak.Visible = true;

        mSuipianGauge.Visible = true;
        // When the total reaches the need the gauge is full and the next-star attribute values and
        // activate effect are shown; otherwise the current attributes return.
        if (mountSplitNum > 0 && mountSplitNum >= needSplitNum)
        {
            mSuipianGauge.Percent = UnityEngine.Mathf.Clamp01(1);
            showNextStarAttribute(mMountInfo);
            showNextStarActivity(mMountInfo, true);
        }
        else
        {
            showAttribute(mMountInfo);
            // For 3 of 10 the gauge is 0.3 and the text reads "3 / 10".
            mSuipianGauge.Percent = UnityEngine.Mathf.Clamp01((float)mountSplitNum / needSplitNum);
            showNextStarActivity(mMountInfo, false);
        }

        mSuipianGauge.Text = mountSplitNum.ToString() + " / " + needSplitNum.ToString();
    }
    private void showBreakNeed(int haveSpallNum, int needSpallNum)
    {
        showPercent(haveSpallNum, needSpallNum);
    }

    private void showStar(Mount mMount)
    {
        int star = mMount.getStar();

        // Hides the first five activate and rising effects, then shows star images below the
        // mount's star count and hides the rest.
        for (byte i = 0; i < 15; i++)
        {
            if (i < 5)
            {
                mActivateImageBox[i].Visible = false;
                mRisingImageBox[i].Visible = false;
            }
            if (i < star)
            {
                mStarImageBox[i].Visible = true;
            }
            else if (mStarImageBox[i] != null)
            {
                mStarImageBox[i].Visible = false;
            }
        }

        // The flag is cleared before playing so the effect plays once per break reply.
        if (mIsUpStar)
        {
            mIsUpStar = false;
            // The effect slot is the star count modulo cStarEffect, with a remainder of zero
            // mapped to 5 so an exact multiple lights the last of five slots.
            int lastStar = star % MountConstValue.cStarEffect;
            if (lastStar == 0)
            {
                lastStar = 5;
            }
            mRisingImageBox[lastStar - 1].Visible = true;
            mRisingImageBox[lastStar - 1].PlayAnimate(0, 1, null);
        }
    }
    private void showNextStarActivity(Mount mMount, bool isVisible)
    {
        int star = mMount.getStar();
        // Uses the star count modulo cStarEffect as the slot index, the slot after the last lit
        // one within the group.
        int show = star % MountConstValue.cStarEffect;
        mActivateImageBox[show].Visible = isVisible;
    }


    private void showQuality(int color)
    {
        // Hides every frame that exists, then shows only the one for this quality if it has a
        // frame.
        for (int i = 0; i < (int)MountConstValue.cQualityCount; i++)
        {
            if (mImgQuanityLv[i] != null)
            {
                mImgQuanityLv[i].Visible = false;
            }
        }
        if (mImgQuanityLv[color] != null)
        {
            mImgQuanityLv[color].Visible = true;
        }
    }

    private void showBattle(Mount mMount)
    {
        mLabelStrength.Text = mMount.getBattle().ToString();
    }
    private void showAttribute(Mount mMount)
    {
        List<ItemBase.BaseProperty> lvPList = mMount.getBasePList();
        int i = 0;
        int plistIndex = 0;
        // Fills the four attribute rows in order from the mount's property list, with name plus
        // groupLang and current value; rows without a property are blanked, and properties past
        // the fourth are not shown.
        while (i < 4)
        {
            if (plistIndex < lvPList.Count)
            {
                mLabelAttributeName[i].Text = lvPList[plistIndex].name + groupLang;
                mLabelAttribute[i].Text = lvPList[plistIndex].nowAdvP.ToString();
                nextStarImg[i].Visible = false;
                mLabelGroup[i].Text = string.Empty;
                plistIndex++;
            }
            else
            {
                mLabelAttributeName[i].Text = string.Empty;
                mLabelAttribute[i].Text = string.Empty;
                nextStarImg[i].Visible = false;
                mLabelGroup[i].Text = string.Empty;
            }
            i++;
        }
    }

    private void showNextStarAttribute(Mount mMount)
    {
        List<ItemBase.BaseProperty> lvPList = mMount.getBasePList();
        int i = 0;
        int plistIndex = 0;
        while (i < 4)
        {
            // Same layout as showAttribute, but also shows the arrow and the next value for each
            // filled row.
            if (plistIndex < lvPList.Count)
            {
                mLabelAttributeName[i].Text = lvPList[plistIndex].name + groupLang;
                mLabelAttribute[i].Text = lvPList[plistIndex].nowAdvP.ToString();
                nextStarImg[i].Visible = true;
                mLabelGroup[i].Text = lvPList[plistIndex].nextAdvP.ToString();
                plistIndex++;
            }
            else
            {
                mLabelAttributeName[i].Text = string.Empty;
                mLabelAttribute[i].Text = string.Empty;
                nextStarImg[i].Visible = false;
                mLabelGroup[i].Text = string.Empty;
            }
            i++;
        }
    }

    public override void Dispose()
    {
        // Clears state and the event handler before the base class disposes.
        UnInit();
        base.Dispose();
    }
    public override void UnInit()
    {
        isUpdate = false;
        isAdd = false;
        isSub = false;

        // Detaching the handler keeps later break replies from reaching this disposed panel.
        mMountsSystem.OnBreakMountEvent = null;
        mMountsSystem = null;
        mSuipianScrollPan = null;
        mMountInfo = null;
        mMountId = 0;
        mCostSpallNum = 0;
        mAddSpallNum = 0;
        mNeedSpallNum = 0;
        mIsUpStar = false;

        mSpallDatas.Clear();
        mSpallCostMap.Clear();
    }

}

/*
 * Shows the pack held by RoleDataManager as five pages of 25 cells in a paged scroll pane, with
 * page dots, currency labels and buttons for sorting, bulk decomposition and unlocking rows of
 * cells. Each page is an MFUIBeiBaoListNode, and its cells are filled lazily the first time the
 * pane stops on it, or forcibly through RefreshBeiBao. Touching a locked cell starts an unlock
 * request. The server's reply comes back through UnLockBagSlot, which repaints the newly opened
 * cells and plays an effect on those of the current page. Item touches and bulk decomposition are
 * passed on to listeners that the owner registers.
 */
using System;
using System.Collections.Generic;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Sound;
using CommonUI.UI;
using Talnenia.Net;


public class MFUICharacterBagPanel : CommonUI.Node.DisplayNode
{
    private const string CLASSTAG = "MFUICharacterBagPanel | ";
    private const string UNLOCKIMG = "img_k_000";
    private const string LOCKIMG = "img_k_000S";
    private const string IMGHEAD = "/static/";

    private const string SCROLL_NAME = "beibaolan";
    public const int INVENTORY_PAGE_MAX_NUM = 5; //每页最大容量数是25（5行*5列）,最多启用5页  
    public const int INVENTORY_CELL_MAX_ROW = 5; //每行最多的栏位数 最多5个
    public const int INVENTORY_CELL_MAX_INDEX = 5;

    public delegate void BagPanelClickEventHandler(CommonUI.Node.DisplayNode sender);

    public delegate void AllDecompositionHnadler();



    private CommonUI.Editor.UI.UERoot mRoot;
    private UETextButton mBtnCleanUp;
    private UETextButton mBtnYJZB;
    private BagPanelClickEventHandler OnBagItemClick;
    private AllDecompositionHnadler OnAllDecomposition;
    public List<MFUIBeiBaoListNode> mMFUIBeiBaoNodeList; //scrollPan中添加ui的容器
    private UEScrollPan beibaoScrollPan = null; //scroll背包滑动区域
    /// <summary>
    /// Page type of the last RefreshBeiBao call, reused when a scroll stop fills a page.
    /// </summary>
    private MFUICharacterPanelNew.PageType mCurrentPageType;

    private int mUnlockPrice;
    /// <summary>
    /// Rows being unlocked; the unlock callbacks read this field when they run, so a later click
    /// before confirmation changes what they send.
    /// </summary>
    private byte mCurrentLine;
    private UEImageBox mImgUnlockEffect;
    private DisplayNode mTipsRoot;
    

    public MFUICharacterBagPanel() : base(string.Empty)
    {
        LoadFile();
    }


    private void LoadFile()
    {
        mRoot = (CommonUI.Editor.UI.UERoot) CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/juese/juese_beibaolan.gui.xml");
        Init();
        AddChild(mRoot);
    }

    private void Init()
    {
        mBtnCleanUp = mRoot.GetUI("zhenlibeibao") as UETextButton;
        mBtnCleanUp.OnTouchClick = HandleOnClick_OrganizeInventory;

        mRoot.GetUI("cvs_zuan").OnTouchClick = OnClickRecharge;

        mBtnYJZB = mRoot.GetUI("yjzb") as UETextButton;
        mBtnYJZB.OnTouchClick = OnClickAllDecomposition;

        mImgUnlockEffect = mRoot.GetUI("Effect_unlock") as UEImageBox;
        // Detached from the layout so it serves only as a template that SetUnLockEffect clones
        // into cells.
        mImgUnlockEffect.RemoveFromParent(false);

        InitScrollPan();
        InitIndicator();
    }



    public void SetAutoDecomposition(bool active)
    {
        // Enable and Disable are always set as opposites so the two flags agree.
        if (!active)
        {
            mBtnYJZB.Enable = false;
            mBtnYJZB.Disable = true;
        }
        else
        {
            mBtnYJZB.Enable = true;
            mBtnYJZB.Disable = false;
        }
    }

    private void OnClickRecharge(DisplayNode sender)
    {
        MFUIMgr.OpenUIPanel(671350783u);
    }

    public void bagCleanUpControl(bool visible)
    {
        mBtnCleanUp.Visible = visible;
        mBtnYJZB.Visible = visible;
    }

    

    public override void Dispose()
    {
        mRoot = null;
        OnBagItemClick = null;
        mBtnCleanUp = null;
        mBtnYJZB = null;
        beibaoScrollPan = null;
        // The effect template is no longer under mRoot after Init, so it is detached and disposed
        // here on its own.
        if (mImgUnlockEffect != null)
        {
            mImgUnlockEffect.RemoveFromParent(false);
            mImgUnlockEffect.Dispose();
            mImgUnlockEffect = null;
        }
        mTipsRoot = null;

        base.Dispose();
    }



    /// <summary>
    /// 初始背包
    /// </summary>
    private void InitScrollPan()
    {
        // Pages must exist before Initialize below reads the first page's bounds as the page size.
        CreateListScrollChildren(); //初始化总格子数

        beibaoScrollPan = mRoot.GetUI(SCROLL_NAME) as UEScrollPan;
        beibaoScrollPan.EnablePage = true;
        beibaoScrollPan.OnChildEnterBounds = OnBagListEnterChild;
        beibaoScrollPan.OnChildExitBounds = OnBagListExitChild;
        beibaoScrollPan.OnStart = OnScrollPanStartScroll;
        beibaoScrollPan.ScrollMaxTime = 0.25f;
        beibaoScrollPan.EnableElasticity = false;
        beibaoScrollPan.OnStop = HandleOnScrollPanStopped;
        // Every page node loads the same layout, so the first node's size stands for all of them.
        beibaoScrollPan.Initialize(mMFUIBeiBaoNodeList[0].Bounds.width,mMFUIBeiBaoNodeList[0].Bounds.height,  1, INVENTORY_CELL_MAX_ROW);
    }

    private void HandleOnScrollPanStopped(DisplayNode sender)
    {
        // Runs after each swipe: moves the dots and fills the landed page, which BagPanelRefresh
        // skips if that page was already filled.
        int currentPage = beibaoScrollPan.GetCurrentPage();
        ResetPageIndicator(currentPage);
        BagPanelRefresh(currentPage, mCurrentPageType, false);
    }

    private DisplayNode OnBagListEnterChild(int gx, int gy)
    {
        // Supplies the page node for scroll column gx; gy is not used.
        if (mMFUIBeiBaoNodeList.Count >= gx)
        {
            MFUIBeiBaoListNode nodeItem = mMFUIBeiBaoNodeList[gx];
            return nodeItem;
        }
        return null;
    }

    private void OnBagListExitChild(int gx, int gy, DisplayNode obj)
    {
    }

    private void OnScrollPanStartScroll(DisplayNode sender)
    {
        SoundManager.GetInstance().PlaySound("s_fanye");
    }

    private void InitIndicator()
    {
        UIImageBox imgBigIndicator = (UIImageBox) mRoot.GetUI("pageDotBig");
        UIImageBox imgSmallIndicator = (UIImageBox) mRoot.GetUI("pageDotSmall");
        // Clones the small dot three times, giving four small dots plus the big one, one per page;
        // the original becomes pageDotSmall_0 and the clones _1 to _3, the names
        // ResetPageIndicator looks up.
        for (int i = 1; i < INVENTORY_PAGE_MAX_NUM - 1; i++)
        {
            UIImageBox imgSmallIndicatorClone = (UIImageBox) imgSmallIndicator.Clone();
            imgSmallIndicatorClone.EditName = "pageDotSmall_" + i;
            imgSmallIndicator.Parent.AddChild(imgSmallIndicatorClone);
        }
        imgSmallIndicator.EditName = "pageDotSmall_" + 0;
        ResetPageIndicator(0);
    }


    private void CreateListScrollChildren()
    {
        mMFUIBeiBaoNodeList = new List<MFUIBeiBaoListNode>();
        MFUIBeiBaoListNode nodeItem = null;
        // One node per page, five in all; the scroll pane and every index calculation use a node's
        // list position as its page number.
        for (int i = 0; i < INVENTORY_PAGE_MAX_NUM; i++)
        {
            nodeItem = new MFUIBeiBaoListNode();
            mMFUIBeiBaoNodeList.Add(nodeItem);
        }
    }

    /// <summary>
    /// 重置底部page指示器
    /// </summary>
    /// <param name="page"></param>
    private void ResetPageIndicator(int page)
    {
        int width = 50;
        // Dots are 50 apart and the row of five is centred: x is half the canvas width minus two
        // steps, so for width 400 the dots sit at 100, 150, 200, 250 and 300, with 200 in the
        // middle.
        int x = (int) ((mRoot.GetUI("beibaocanvas").Bounds.width*0.5f) - (2*width));
        int smallIndicatorCount = 0;
        for (int i = 0; i < INVENTORY_PAGE_MAX_NUM; i++)
        {
            // The big dot takes the current page's slot and the small dots fill the other slots in
            // order; e.g. page 2 puts the big dot in slot 2 and small dots 0 to 3 in slots 0, 1, 3
            // and 4.
            if (i == page)
            {
                UIImageBox bigIndicator = (UIImageBox) mRoot.GetUI("pageDotBig");
                if (bigIndicator != null)
                {
                    bigIndicator.X = x + width*i;
                }
            }
            else
            {
                UIImageBox smallIndicator = (UIImageBox) mRoot.GetUI("pageDotSmall_" + smallIndicatorCount);
                if (smallIndicator != null)
                {
                    smallIndicator.X = x + width*i;
                }
                smallIndicatorCount++;
            }
        }
    }


    /***
     * @param PageType
     * @param allPage 是否要展示全部页的物品，只用在鉴定的时候
     */
    public void RefreshBeiBao(MFUICharacterPanelNew.PageType PageType , bool allPage)
    {
        mCurrentPageType = PageType;
        RefreshBaseInfo();

        // checkInit false rebuilds page 0 even if it was filled before; with allPage true every
        // page from 0 on is rebuilt and marked filled in this one call.
        BagPanelRefresh(0, mCurrentPageType, allPage, false);

    }

    

    public void RefreshBaseInfo()
    {
        FashionSystem system = GameSystem.GetInstance().GetFashionSystem();
        CharacterInitInfoNotify roleData = GameData.Instance.m_Data_CharacterInfo;

        CharacterInventoryNotify packData = GameData.Instance.Data_Inventory;
        int size = packData.packList.Count;
        int availableSize = packData.packNum;

        UICanvas jbApCvs = mRoot.GetUI("Cvs_huobi") as UICanvas;
        jbApCvs.Visible = true;
        UICanvas InfoCvs = mRoot.GetUI("Cvs_xinxi") as UICanvas;
        InfoCvs.Visible = true;

        UELabel wldlwebRoot = mRoot.GetUI("20100003") as UELabel;
        // The three labels show the COIN, BINDDIAMOND and DIAMOND counts, formatted by
        // TextConstant.NumberToString.
        wldlwebRoot.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.COIN));

        UELabel xyzzWebRoot = mRoot.GetUI("20100002") as UELabel;
        xyzzWebRoot.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.BINDDIAMOND));
        UELabel jinbiWebRoot = mRoot.GetUI("20100001") as UELabel;
        jinbiWebRoot.Text = TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.DIAMOND));
    }


    /// <summary>
    /// 刷新背包图标
    /// </summary>
    private void BagPanelRefresh(int currentPage, MFUICharacterPanelNew.PageType PageType, bool allItem = false ,bool checkInit = true)
    {
        MFUIBeiBaoListNode beibaoListNode = null;
        UECanvas cvs = null;

        beibaoListNode = mMFUIBeiBaoNodeList[currentPage];
        // With checkInit true a page filled before is left as is; RefreshBeiBao passes false to
        // force a rebuild.
        if (checkInit && beibaoListNode.HasInit())
        {
            return;
        }

        // One page covers 25 cells; without allItem the loop ends with currentPage, with it the
        // loop runs on to the last cell of the fifth page (index 124); e.g. page 1 alone covers
        // cells 25 to 49.
        int max = 25*5;
        int perPageNum = 25;
        if (!allItem)
        {
            int maxTemp = (currentPage*perPageNum) + perPageNum;
            max = maxTemp;
        }

        FashionSystem system = GameSystem.GetInstance().GetFashionSystem();

        CharacterInitInfoNotify roleData = GameData.Instance.m_Data_CharacterInfo;
        CharacterInventoryNotify packData = GameData.Instance.Data_Inventory;
        // size counts the full pack list even on the fashion page, so a cell shows an item only if
        // its index is both below size and inside the list being shown.
        int size = RoleDataManager.getInstance().GetPackList().Count;
        int availableSize = RoleDataManager.getInstance().GetPackNum();


        List<PackData> currentShowList = null;
        if (PageType == MFUICharacterPanelNew.PageType.eFashion)
        {
            currentShowList = RoleDataManager.getInstance().GetPackDressList();
        }
        else
        {
            currentShowList = currentShowList = RoleDataManager.getInstance().GetPackList();
        }


        if (currentShowList == null)
        {
            MFUIAlertManager.Instance.ShowAlert(string.Empty, "packList data error", "confirm", null);
            return;
        }

        // Both images are created once per call and shared by every cell painted in it.
        CommonUI.Display.Image img = MFUICommon.CreateImage(UNLOCKIMG, IMGHEAD, ".png");
        
        CommonUI.Display.Image img2 = MFUICommon.CreateImage(LOCKIMG, IMGHEAD, ".png");

        PackData mPackDataTemp = null;
        // i is the absolute cell index: i / 25 picks the page node and i % 25 the cell, e.g. i =
        // 37 is page 1, cell 12.
        for (int i = (currentPage*INVENTORY_CELL_MAX_INDEX*INVENTORY_CELL_MAX_ROW); i < max; i++)
        {
            int indexRoot = i/perPageNum;
            int indexChild = i%perPageNum;

            beibaoListNode = mMFUIBeiBaoNodeList[indexRoot];
            cvs = beibaoListNode.GetCanvas(indexChild);
            // A null cell ends the whole refresh, not just this cell.
            if (cvs == null)
            {
                return;
            }
            cvs.RemoveAllChildren();
            // Cells at or past the unlocked count are locked: they get the locked image, the
            // unlock handler and their absolute index as name, which HandleOnClick_InventoryCell
            // parses back.
            if (i > availableSize - 1)
            {
                cvs.SetImage(img2);
                cvs.OnTouchClick = HandleOnClick_InventoryCell;
                cvs.Name = "" + i;
                cvs.RemoveAllChildren();
            }
            else
            {
                cvs.SetImage(img);
                // Unlocked cells drop any unlock handler left from when they were locked.
                cvs.OnTouchClick = null;

                if (i < size)
                {
                    if (i >= currentShowList.Count)
                    {
                        // Past the end of the shown list the cell stays empty with only the
                        // unlocked image.
                        continue;
                    }
                    mPackDataTemp = currentShowList[i];
                    if (mPackDataTemp != null)
                    {
                        var item = new MFItem(mPackDataTemp.mItem);
                        item.ShowMask(mPackDataTemp.mItem.showMask);
                        if (PageType != MFUICharacterPanelNew.PageType.eFashion)
                        {
                            if (mPackDataTemp.mItem.getItemType() == (int) ItemBase.ItemType.EQUIP)
                            {
                                EquipItem equipItem = mPackDataTemp.mItem as EquipItem;
                                // An identify value of 0 turns the identify mark on.
                                if (equipItem.getIdentify() == 0)
                                {
                                    item.ShowIdentify(true);
                                }
                                else
                                {
                                    item.ShowIdentify(false);
                                }
                            }


                            CheckRecommend(item);
                        
                            item.EnableChildren = false;
                            item.OnTouchClick = OnItemClick;
                            // The item's name is its pack index, not the cell index i.
                            item.Name = "" + (mPackDataTemp.mIndex);
                        }
                        else
                        {
                            // On the fashion page only dress items react to touch; every other
                            // item is shown disabled.
                            if (mPackDataTemp.mItem.getItemType() == (int) ItemBase.ItemType.DRESS)
                            {
                                item.EnableChildren = false;
                                item.OnTouchClick = OnItemClick;
                                item.Name = "" + (mPackDataTemp.mIndex);
                                item.Disable = false;
                            }
                            else
                            {
                                item.EnableChildren = false;
                                item.Disable = true;
                            }
                        }

                        //给根节点cvs挂载物品item
                        cvs.AddChild(item);
                    }
                }
            }

            // Marks the page node of the current cell as filled, so with allItem each page the
            // loop passes through is marked.
            beibaoListNode.InitData();
        } // end for
    }


    private void CheckRecommend(MFItem item)
    {
        if (item.GetItemInfo().isRecommond)
        {
            item.ShowIndicator(true);
        }
        else
        {
            item.ShowIndicator(false);
        }
    }

    /// <summary>
    /// 解锁背包栏位
    /// </summary>
    /// <param name="sender"></param>
    private void HandleOnClick_InventoryCell(DisplayNode sender)
    {
        // The cell name is the 0-based index, so +1 gives the slot count needed to reach it, and
        // the row difference is the number of rows to unlock; e.g. 30 open (6 rows) and a touch on
        // cell 42: 43 slots need 9 rows, so 3. With 32 open (7 rows), cell 33 needs 34 slots,
        // still 7 rows, and nothing happens.
        short invSlotIndex = (short) (short.Parse(sender.Name) + 1);
        byte curPackLine = CalPackLine(invSlotIndex);
        int packNum = RoleDataManager.getInstance().GetPackNum();
        byte curUnlockPackLine = CalPackLine((short) packNum);
        byte line = (byte) (curPackLine - curUnlockPackLine);
        if (line > 0)
        {
            mCurrentLine = line;

            // The item used for unlocking comes from the roleBagAddItem config entry, one per row.
            int itemtYP = int.Parse(ItemManager.getInstance.gameConfigMap["roleBagAddItem"].gameConfigValue);
            int itemtYPCount = RoleDataManager.getInstance().getItemCount(itemtYP);
            // With enough on hand, a confirm prompt shows item id, rows and cells (rows × 5) and
            // sends the request on confirm; otherwise the need goes to checkStuffIsEnough with the
            // same request as its callback.
            if (itemtYPCount >= mCurrentLine)
            {
                HerosPrompt.Prompt(new Message(60300170, new string[] {"" + itemtYP, "" + mCurrentLine, "" + (mCurrentLine*5)}),
                (OnClick) => {GameSystem.GetInstance().GetInventorySystem().SendUnLockSlotRequest(mCurrentLine);});
                return;
            }
            Dictionary<int, int> itemMap = new Dictionary<int, int>();
            itemMap.Add(itemtYP, mCurrentLine);
            RoleDataManager.getInstance().checkStuffIsEnough(itemMap,
                () => {GameSystem.GetInstance().GetInventorySystem().SendUnLockSlotRequest(mCurrentLine);});
        }
    }

    private byte CalPackLine(short loc)
    {
        byte line = 0;
        // Rounds up to whole rows of 5: 12 slots give 2 with remainder 2, so 3 rows; 10 give
        // exactly 2.
        line = (byte) (loc/INVENTORY_CELL_MAX_ROW);
        byte more = (byte) (loc%INVENTORY_CELL_MAX_ROW);
        if (more != 0)
        {
            line++;
        }
        return line;
    }


    /// <summary>
    /// 快速整理
    /// </summary>
    /// <param name="sender"></param>
    private void HandleOnClick_OrganizeInventory(DisplayNode sender)
    {
        GameSystem.GetInstance().GetInventorySystem().SendOrganizeInventoryRequest();
    }


    private void OnClickAllDecomposition(DisplayNode sender)
    {
        if (OnAllDecomposition != null)
        {
            OnAllDecomposition.Invoke();
        }
    }



    private void OnItemClick(DisplayNode sender)
    {
        if (OnBagItemClick != null)
        {
            OnBagItemClick.Invoke(sender);
        }
    }


    /// <summary>
    /// 背包内物品UI的点击回调
    /// </summary>
    /// <param name="listener"></param>
    public void SetBagItemClickListener(BagPanelClickEventHandler listener)
    {
        OnBagItemClick = listener;
    }



    public void SetAllDecompositionListener(AllDecompositionHnadler listener)
    {
        OnAllDecomposition = listener;
    }


    /// <summary>
    /// 解锁栏位回调
    /// </summary>
    /// <param name="response"></param>
    public void UnLockBagSlot(UnlockInventorySlotResponse response)
    {
        if (response.Success)
        {
            // When isItemOpen is 2 the currency labels are refreshed; whatever the outcome, the
            // response message is prompted.
            if (response.isItemOpen == 2)
            {
                RefreshBaseInfo();
            }
            SetUnLockSlotImg(response);
            SetUnLockEffect(response);
        }
        HerosPrompt.Prompt(response.message);
    }

    private void SetUnLockSlotImg(UnlockInventorySlotResponse response)
    {
        int perPageNum = INVENTORY_CELL_MAX_ROW*INVENTORY_CELL_MAX_INDEX; //25
        int start = response.oldPackNum;
        // Paints cells oldPackNum to curPackNum - 1 with the unlocked image on whatever pages they
        // fall; e.g. 30 to 35 repaints cells 5 to 9 of page 1.
        int count = response.curPackNum - response.oldPackNum;
        int max = start + count;
        int rootIndex = 0;
        int childIndex = 0;
        MFUIBeiBaoListNode beibaoListNode = null;
        UECanvas cvs = null;
        CommonUI.Display.Image img =MFUICommon.CreateImage(UNLOCKIMG, IMGHEAD, ".png");
        for (; start < max; start++)
        {
            rootIndex = start/perPageNum;
            beibaoListNode = mMFUIBeiBaoNodeList[rootIndex];
            childIndex = start%perPageNum;
            cvs = beibaoListNode.GetCanvas(childIndex);
            if (cvs == null)
            {
                return;
            }
            cvs.SetImage(img);
        }
    }


    private bool InCurrentPageWithin(short num)
    {
        int index = beibaoScrollPan.GetCurrentPage();
        // True while num does not pass the end of the current page; e.g. on page 0, 26 open slots
        // give false and no effect plays.
        int max = (index + 1)*INVENTORY_CELL_MAX_ROW*INVENTORY_CELL_MAX_INDEX;
        if (num > max)
        {
            return false;
        }
        return true;
    }


    private void SetUnLockEffect(UnlockInventorySlotResponse response)
    {
        if (!InCurrentPageWithin(response.curPackNum))
        {
            return;
        }
        int perPageNum = INVENTORY_CELL_MAX_ROW*INVENTORY_CELL_MAX_INDEX; //25
        int index = beibaoScrollPan.GetCurrentPage();
        // start is the first absolute index of the current page.
        int start = (index +1)*perPageNum - perPageNum;

        int count = response.curPackNum - response.oldPackNum;
        int max  = 0;
        // If the old count lies past this page's start, the effect starts there; otherwise the new
        // cells begin at or before this page, so it starts at the page's first cell and counts
        // only from there. E.g. page 1, old 30, new 35: cells 5 to 9; old 20, new 35: cells 0 to
        // 9.
        if (response.oldPackNum > start)
        {
            max = response.oldPackNum;
        }
        else
        {
            max = start;
            count = response.curPackNum - start;
        }
        int new1 = response.curPackNum;
        int old = response.oldPackNum;



        MFUIBeiBaoListNode beibaoListNode = null;
        beibaoListNode = mMFUIBeiBaoNodeList[index];

        int childIndex = max%perPageNum;
        // Math.Min caps the run at one page's worth of cells.
        int n = childIndex + Math.Min(perPageNum, count);
        UEImageBox tempBox = null;
        UECanvas cvs = null;
        for (int i = childIndex; i < n; i++)
        {
            cvs = beibaoListNode.GetCanvas(i);
            if (cvs == null)
            {
                return;
            }
            // Each cell gets its own clone of the hidden template at the cell's origin;
            // OnAnimationPlayComplete removes the clone when its animation ends.
            tempBox = mImgUnlockEffect.Clone() as UEImageBox;
            tempBox.Visible = true;
            tempBox.X = 0;
            tempBox.Y = 0;
            cvs.AddChild(tempBox);
            tempBox.PlayAnimate(0, 1, OnAnimationPlayComplete);
        }
    }


    private void OnAnimationPlayComplete(CommonUI.Action.IActionCompment sender)
    {
        DisplayNode dn = sender as DisplayNode;
        if (dn != null)
        {
            dn.RemoveFromParent(true);
        }
    }

    public void ShowAt(int page)
    {
        if (beibaoScrollPan != null)
        {
            // Stops any running scroll before jumping, so the jump is not overridden by the scroll
            // in progress.
            beibaoScrollPan.StopScroll();
            beibaoScrollPan.ShowAt(page, 0, false);
        }
    }

    public void SetTipsRoot(DisplayNode root)
    {
        mTipsRoot = root;
    }



}

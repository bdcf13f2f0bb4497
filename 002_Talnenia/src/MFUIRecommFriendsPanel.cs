/*
 * Shows the recommended-friends popup and lets the player add people one at a time or all at once.
 * The constructor loads the layout, builds a pool of ten row canvases cloned from a template, then
 * runs Init, which wires the buttons, subscribes to FriendsSystem and requests the list. When the
 * list arrives it replaces m_friendData and sizes the scroll pane. The pane takes rows from the
 * pool through SendFriendChild and gives them back through GetFriendChild. A single add removes
 * that entry once the server confirms, a one-key add closes the popup, and UnInit disposes the
 * rows and unsubscribes.
 */
using System;
using System.Collections.Generic;
using CommonUI;
using Talnenia.Net;
using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Action;

/// <summary>
/// 推荐好友
/// </summary>
public class MFUIRecommFriendsPanel : MaskScreenUI
{
    #region 编辑器控件名字

    /// <summary>
    /// These strings are element names inside the layout file and must match it exactly.
    /// </summary>
    private const string FriendBox = "beibaolan";   //好友列表
    private const string Friend = "CharInfoPrefab";   //好友
    private const string FriendName = "lblCharName";    //好友名字
    private const string FriendLV = "Lv99"; //好友等级
    private const string FriendWork = "vocation";   //好友职业
    private const string FriendOnline = "zaixianxinxin";  //好友上线信息
    private const string FriendCombat = "ZDLSZ";    //好友战斗力
    #endregion

    #region 控件及数据

    //主容器
    private UERoot mRoot = null;
    //好友
    private UECanvas mFriend = null;
    //好友Index
    private int mFriendIndex = 0;
    //好友列表
    private List<UECanvas> m_FriendList = new  List<UECanvas>();
    //好友列表提前创建
    private List<UECanvas> m_ScrFriendList = new List<UECanvas>();
    //角色Id
    private Int64 mRoleId = 0;
    //上箭头
    private UEImageBox mImgArrowUp = null;
    //下箭头
    private UEImageBox mImgArrowDown = null;
    //好友滚动面板
    private UEScrollPan mFriendScrollPan = null;

    //好友信息数组
    private List<FRIEND_INFO> m_friendData = new List<FRIEND_INFO>();

    /// <summary>
    /// Resolved in Init, which the constructor reaches through LoadFile. UnInit relies on it being
    /// set.
    /// </summary>
    private FriendsSystem mFriendSystem = null;
    #endregion

    //一键推荐
    private List<long> roleIds = new List<long>();

    #region 构造体
    public MFUIRecommFriendsPanel()
    {
        TouchStopHere = true;
        // LoadFile ends by calling Init, so constructing the panel already subscribes, sends the
        // request and starts the show animation.
        LoadFile();
    }

    #endregion

    #region 加载编辑器文件

    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile(@"/ui_edit/xml/shejiao/UI_tuijian.gui.xml") as UERoot;
        Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        // Places the root at the centre of the full-screen bounds; child canvases are then offset
        // from that origin.
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;

        AddChild(mRoot);

        mRoot.TouchPassHere = true;

        mImgArrowUp = mRoot.GetUI("up") as UEImageBox;
        mImgArrowDown = mRoot.GetUI("down") as UEImageBox;

        // The arrows stay hidden until the scroll pane first stops and StopFriendChild sets them.
        mImgArrowUp.Visible = false;
        mImgArrowDown.Visible = false;

        // The row pool is built before Init sends the request, so rows exist before any data
        // arrives.
        CreateFriendList();

        Init();
    }


    #endregion

    #region Panel信息

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_RecommFriendsPanel;
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return false;
    }
    #endregion

    #region 初始化

    public override void Init()
    {
        UECanvas canvasFriendsList = mRoot.GetUI("FriendsList") as UECanvas;
        // Moves the list canvas by half its size so it is centred on the root. For example, a
        // width of 600 gives an X of -300.
        canvasFriendsList.X = -canvasFriendsList.Width * 0.5f;
        canvasFriendsList.Y = -canvasFriendsList.Height * 0.5f;

        mRoot.GetUI("Btn_fanhui").OnTouchClick = OnClcikReturn;
        mRoot.GetUI("Btn_addall").OnTouchClick = OnClickAddRecommend;

        mImgArrowUp = mRoot.GetUI("up") as UEImageBox;
        mImgArrowDown = mRoot.GetUI("down") as UEImageBox;

        mImgArrowUp.Visible = false;
        mImgArrowDown.Visible = false;

        mFriendSystem = GameSystem.GetGameSystem<FriendsSystem>();
        // The recommended-list listener is assigned, which replaces any other, while the add
        // listener is chained with += so other panels keep theirs.
        mFriendSystem.OnRecommondFriendsEnter = HandleRecommondFriendsEnter;
        mFriendSystem.OnAddFriendOrBlack += HandleAddFriend;
        
        RequestRecommFriends();

        // Show calls RequestRecommFriends as well, so opening the panel this way sends the request
        // twice.
        Show();
    }

    protected override void OnPanelOpen(bool[] tabSwitch)
    {

    }

    protected override void BeginTutoial()
    {
    }
    #endregion

    #region 数据请求

    //初始推荐好友请求列表
    private void RequestRecommFriends()
    {
        mFriendSystem.RequestRecommFriendsList();
    }

    #endregion

    #region 数据
    //添加好友
    private void HandleAddFriend(AddFriendOrBlackResponse response)
    {
        // Only Opt() == 0 is handled, and replies with message type 2 are ignored.
        if (response.Opt() == 0)
        {
            if (response.GetMessageType() == 2) return;

            //判断该处是单个添加还是一键
            bool isDelFriend = false;
            //添加好友成功
            if (response.isOnkey == 0)
            {
                //执行删除该好友
                for (int i =m_friendData.Count; i >0;i--)
                {
                    // Scans from the last entry back and removes the first one whose ID matches
                    // mRoleId, the ID stored by OnClickAdd. Only one entry is removed even if the
                    // ID appears twice.
                    if (m_friendData[i - 1].nRoleId == mRoleId)
                    {
                        isDelFriend = true;
                        m_friendData.Remove(m_friendData[i - 1]);
                        break;
                    }
                }

                if (isDelFriend)
                {
                    // The pane is resized only when an entry was actually removed.
                    InitFriendScrollPan();
                }
            }
            //一键添加好友  关闭界面
            else if (response.isOnkey == 1)
            {
                // A successful one-key add closes the popup through the hide animation.
                Hide();
            }
        }
    }
    //请求推荐好友列表返回
    private void HandleRecommondFriendsEnter(RecommondFriendListResponse response)
    {
        // Keeps the response's own list object. The later Clear in UnInit therefore empties that
        // same list.
        m_friendData = response.friendListInfo;
        InitFriendScrollPan();
    }

    #endregion

    #region 释放资源
    //释放资源
    public override void UnInit()
    {
        if (mFriend != null)
        {
            mFriend.Dispose();
            mFriend = null;
        }
        // m_FriendList records every cloned row, while m_ScrFriendList holds the rows currently
        // out of the pane. Both lists are emptied and set to null here.
        for (int i = 0; i < m_FriendList.Count; i++)
        {
            m_FriendList[i].RemoveFromParent(false);
            m_FriendList[i].Dispose();
        }
        if (m_FriendList != null)
        {
            m_FriendList.Clear();
            m_FriendList = null;
        }
        for (int i = 0; i < m_ScrFriendList.Count; i++)
        {
            m_ScrFriendList[i].RemoveFromParent(false);
            m_ScrFriendList[i].Dispose();
        }
        if (m_ScrFriendList != null)
        {
            m_ScrFriendList.Clear();
            m_ScrFriendList = null;
        }

        // Unhooks both listeners so FriendsSystem no longer calls into this panel after release.
        mFriendSystem.OnRecommondFriendsEnter = null;

        mFriendSystem.OnAddFriendOrBlack -= HandleAddFriend;

        mFriendScrollPan = null;

        mFriendIndex = 0;

        m_friendData.Clear();
    }
    //释放资源
    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }
    #endregion

    #region 界面显示

    public override void Show()
    {
        isShow = true;
        Enable = true;
        // The root starts at 0.1 scale and grows elastically to full size over 0.4 seconds.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction scaleAction = new ScaleAction();
        scaleAction.ScaleX = 1.0f;
        scaleAction.ScaleY = 1.0f;
        scaleAction.Duration = 0.4f;
        scaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.ELASTIC_EASEOUT;
        scaleAction.ActionFinishCallBack = ShowCallBack;
        mRoot.AddAction(scaleAction);

        RequestRecommFriends();
    }

    public override void Hide()
    {
        isShow = false;
        // The panel's own scale is reset, but it is the root that shrinks to 0.1 over 0.3 seconds.
        // CloseSelf runs in HideCallBack only after the animation ends.
        ScaleX = ScaleY = 1.0f;
        ScaleAction scaleAction = new ScaleAction();
        scaleAction.ScaleX = 0.1f;
        scaleAction.ScaleY = 0.1f;
        scaleAction.Duration = 0.3f;
        scaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.ELASTIC_INOUT;
        scaleAction.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(scaleAction);

    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }

    #endregion

    #region 创建好友列表

    private void CreateFriendList()
    {
        if (mFriend == null)
        {
            // The template is detached so it is never shown itself; only its clones are used.
            mFriend = mRoot.GetUI(Friend) as UECanvas;
            mFriend.RemoveFromParent(false);
        }
        UECanvas tempFriend;
        // Builds exactly ten rows. Once all ten are in the pane, SendFriendChild returns null for
        // further slots.
        for (int i = 1; i <= 10; i++)
        {
            tempFriend = mFriend.Clone() as UECanvas;
            tempFriend.Visible = true;
            m_ScrFriendList.Add(tempFriend);

            //加好友
            ((tempFriend.GetUI("btn_tianjia")) as UETextButton).OnTouchClick = OnClickAdd;
        }
        // Copies the initial pool into m_FriendList; the pool then shrinks and grows as rows enter
        // and leave the pane.
        m_ScrFriendList.ForEach(i =>
        {
            m_FriendList.Add(i);
        });

        
    }

    #endregion

    #region 初始化滚动面板

    private void InitFriendScrollPan()
    {
        if (mFriendScrollPan == null)
        {
            mFriendScrollPan = mRoot.GetUI(FriendBox) as UEScrollPan;

            // The content height is set to 50 template rows whatever the data count. For example,
            // a row 80 high gives 4000.
            mFriendScrollPan.ContentHeight = 50 * mFriend.Height;
            mFriendScrollPan.ContentWidth = mFriend.Width;

            mFriendScrollPan.OnChildEnterBounds = SendFriendChild;
            mFriendScrollPan.OnChildExitBounds = GetFriendChild;
            mFriendScrollPan.OnStop = StopFriendChild;

            // First call: one column and one row per entry. Later replies only change the row
            // count through SetRows.
            mFriendScrollPan.Initialize(mFriend.Width, mFriend.Height, m_friendData.Count, 1);
        }
        else
        {
            mFriendScrollPan.SetRows(m_friendData.Count, true);
        }
    }

    private void StopFriendChild(DisplayNode sender)
    {
        // Up arrow shows when there is content above, down arrow when there is content below. With
        // everything visible, both arrows hide.
        UIScrollBase.ScrollPosition pos = (sender as UEScrollPan).GetScrollPosition();
        //顶部
        if (pos == UIScrollBase.ScrollPosition.V_UP)
        {
            mImgArrowUp.Visible = false;
            mImgArrowDown.Visible = true;
        }
        //底部
        else if (pos == UIScrollBase.ScrollPosition.V_DOWN)
        {
            mImgArrowUp.Visible = true;
            mImgArrowDown.Visible = false;
        }
        //中部
        else if (pos == UIScrollBase.ScrollPosition.V_MIDDLE)
        {
            mImgArrowUp.Visible = true;
            mImgArrowDown.Visible = true;
        }
        //全部显示
        else if (pos == UIScrollBase.ScrollPosition.ALL)
        {
            mImgArrowUp.Visible = false;
            mImgArrowDown.Visible = false;
        }
    }

    private void GetFriendChild(int gx, int gy, DisplayNode obj)
    {
        UECanvas tempFriend = obj as UECanvas;
        // A row that leaves the view goes to the end of the pool for reuse.
        m_ScrFriendList.Add(tempFriend);
        
    }

    private UECanvas SendFriendChild(int gx, int gy)
    {
        // Needs a free row and a row index gy within the data. SetFriendInfo writes into pool slot
        // 0 before that slot is removed, so the two steps must stay in this order.
        if (m_ScrFriendList.Count > 0 && gy < m_friendData.Count)
        {
            SetFriendInfo(gy);
            UECanvas tempFriend = m_ScrFriendList[0];
            
            m_ScrFriendList.RemoveAt(0);

            if (mFriendIndex == gy )
            {
            }

            return tempFriend;
        }

        return null;
    }

    //给好友赋值
    private void SetFriendInfo(int index)
    {
        // Only byProf 1 and 3 switch the two head images. Any other value leaves whatever the
        // reused row showed before.
        if (m_friendData[index].byProf == 1)
        {
            m_ScrFriendList[0].GetUI("Img_head_zs").Visible = true;
            m_ScrFriendList[0].GetUI("Img_head_ss").Visible = false;
        }
        else if (m_friendData[index].byProf == 3)
        {
            m_ScrFriendList[0].GetUI("Img_head_ss").Visible = true;
            m_ScrFriendList[0].GetUI("Img_head_zs").Visible = false;
        }
        (m_ScrFriendList[0].GetUI(FriendName) as UELabel).Text = m_friendData[index].strRoleName;
        (m_ScrFriendList[0].GetUI("10") as UELabel).Text = m_friendData[index].shVipLevel.ToString();
        (m_ScrFriendList[0].GetUI(FriendLV) as UELabel).Text =  m_friendData[index].shLevel.ToString();
        (m_ScrFriendList[0].GetUI(FriendCombat) as UELabel).Text = m_friendData[index].CombatEffect.ToString();

        //上线状态
        if (m_friendData[index].byOnline != 1)
        {
            // Any byOnline value other than 1 counts as offline and disables the head canvas.
            m_ScrFriendList[0].GetUI("Cvs_head").Disable = true;
        }
        else
        {
            m_ScrFriendList[0].GetUI("Cvs_head").Disable = false;
        }
    }

    #endregion

    #region 按钮点击方法
    //加好友
    private void OnClickAdd(DisplayNode sender)
    {
        UIScrollPan mFriendBoxScrollPan = mRoot.GetUI(FriendBox) as UIScrollPan;
        // Asks the pane for the position of the row holding the clicked button. Its y is used as
        // the row index, and the local mFriendIndex shadows the field of the same name.
        CommonUI.Gemo.Point2D mChildIndex = mFriendBoxScrollPan.GetChildIndexInView(sender.Parent);
        int mFriendIndex = (int)mChildIndex.y;
        // Stored so HandleAddFriend can drop this entry when the reply arrives. A second click
        // before then overwrites it.
        mRoleId = m_friendData[mFriendIndex].nRoleId;

        //向服务器发送请求
        mFriendSystem.RequestAddFriendOrBlackById(1, mRoleId);

    }

    private void OnClickSelect(DisplayNode sender)
    {
        
    }

    //关闭按钮点击方法
    private void OnClcikReturn(DisplayNode seder)
    {
        Hide();
    }

    //一键推荐
    private void OnClickAddRecommend(DisplayNode sender)
    {
        // With an empty list a prompt message is shown instead of sending a request.
        if (m_friendData.Count > 0)
        {
	        // roleIds is reused across clicks, so it is cleared before all current IDs are
	        // collected.
	        roleIds.Clear();
	        for (int i =0; i < m_friendData.Count;i++)
	        {
	            roleIds.Add(m_friendData[i].nRoleId);
	        }
	        //向服务器发送请求
	        mFriendSystem.RequestAddFriendOrBlackById(1,roleIds);
        }else
        {
            Message mMessage = new Message(60300039, (string[])null);
            HerosPrompt.Prompt(mMessage);
        }

    }
    #endregion
}

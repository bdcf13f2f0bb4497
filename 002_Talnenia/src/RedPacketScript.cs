/*
 * Runs a one-shot red packet mini game as a popup: after a delay it plays an opening effect and
 * gives the player three seconds to shake the device. It then requests the prize and shows it as
 * floating bubbles. Play keeps one live instance in Instance, and UnInit clears it again. Update
 * drives the whole timeline from deltaTime, turning accelerometer samples into a clamped virtual
 * position; reaching two opposite edges sends the request through RankingListSystem. The
 * OnShakeesponse event stores the response, and the bubbles appear once the open effect is loaded
 * and a short wait has passed. A tap or a ten-second timeout bursts them and closes the popup.
 */
using System;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;

public class RedPacketScript : MFUIFormBase
{
    public static long sRoleId = 0;
    public static RedPacketScript Instance { get; private set; }

    public override bool IsFullScreen()
    {
        return false;
    }

    /// <summary>
    /// A call made while a packet is still playing and its rewards are not yet shown is dropped.
    /// Once rewards are shown, the current popup is closed and replaced. sRoleId is only updated
    /// when no instance exists.
    /// </summary>
    public static void Play(string name, string yeildTime, long roleId)
    {
        if (Instance == null)
        {
            sRoleId = roleId;
            Instance = new RedPacketScript(name, yeildTime, roleId);
        }
        else if (Instance.ShowReward)
        {
            Instance.ShowReward = false;
            Instance.closeSelf();
            Instance = new RedPacketScript(name, yeildTime, roleId);
        }
    }

    private CommonUI.Editor.UI.UERoot mRoot;
    private CommonUI.Editor.UI.UECanvas[] canvas = new CommonUI.Editor.UI.UECanvas[3];
    private CommonUI.Editor.UI.UEImageBox[] iconImg = new CommonUI.Editor.UI.UEImageBox[3];
    private CommonUI.Editor.UI.UEImageBox mMoveTarget;
    private CommonUI.Editor.UI.UEImageBox[] paopao = new CommonUI.Editor.UI.UEImageBox[3];
    private CommonUI.Editor.UI.UEImageBox[] baozha = new CommonUI.Editor.UI.UEImageBox[3];
    private CommonUI.Editor.UI.UEImageBox mShakeTarget;
    private float posX;
    private float posY;
    private float gameWidth;
    private float gameHeight;
    private float diffTime;
    public Texture2D round;
    private long mRoleId = 0;
    /// <summary>
    /// Length in seconds of the shaking window that starts once the out effect loads.
    /// </summary>
    private float duration = 3f;
    /// <summary>
    /// Seconds left before the out effect loads; the constructor fills it from the millisecond
    /// string.
    /// </summary>
    private float mDelyTimes = 0f;
    private string mAnimName = String.Empty;
    private string mDelyTime = String.Empty;
    private bool haveShaked = false;
    private object m_ShowLock = new object();
    private object m_MsgLock = new object();
    private RankingListSystem mRankingListSystem;

    private bool isLoadAnim = false;
    private bool isShowReward = false;
    /// <summary>
    /// Seconds to wait after the shaking window before the rewards may appear.
    /// </summary>
    private float showRewardTimes = 1.1f;
    private int rewardCount = 0;
    /// <summary>
    /// Seconds the rewards stay up before they burst on their own.
    /// </summary>
    private float closetTime = 10f;
    private ShakedOverResponse mResponse;
    private int shakeTimes = 0;
    /// <summary>
    /// Compared with acceleration magnitude times sample interval times 10000; see Update.
    /// </summary>
    public int shakeThreshold = 10000;
    private bool isDoneRequest = false;
    private UnitEffectMono mEffectOut;
    private GameObject mEffectOutObj;
    private UnitEffectMono mEffectOpen;
    private GameObject mEffectOpenObj;
    private int disableTimes = 0;
    private int frameIndex;
    private bool isDoanimaClose = false;
    private bool up, down, left, right;
    public RedPacketScript(string name, string yeildTime, long roleId)
    {
        mAnimName = name;
        mDelyTime = yeildTime;
        mRoleId = roleId;
        // yeildTime is in milliseconds: "2500" gives 2.5 seconds.
        mDelyTimes = float.Parse(mDelyTime);
        mDelyTimes = mDelyTimes / 1000f;
        Init();
        MFUISystem.UIStage.LayerAddChild(this, CommonUI.UI.UILayer.GongGao);
    }

    public override void Init()
    {
        mRankingListSystem = GameSystem.GetGameSystem<RankingListSystem>();
        // UnInit removes a new delegate built from the same method and target, which delegate
        // equality treats as this one.
        mRankingListSystem.OnShakeesponse += new RankingListSystem.HanledShakeOver(OnShakedResponse);

        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/paihangbang/tips_reward.gui.xml") as CommonUI.Editor.UI.UERoot;
        AddChild(mRoot);
        CommonUI.Editor.UI.UECanvas moveControl = mRoot.GetUI("Cvs_preview") as CommonUI.Editor.UI.UECanvas;
        moveControl.Enable = true;
        // Taps anywhere on this canvas go to OnBtnGet.
        moveControl.OnTouchClick = new DisplayNode.TouchClickEventHandler(OnBtnGet);
        //获取节点
        for (int i = 0; i < 3; i++)
        {
            int index = i + 1;
            canvas[i] = mRoot.GetUI("Cvs_jiangli" + index) as CommonUI.Editor.UI.UECanvas;
            // UserTag holds the 1-based slot number; OnMoveFinish compares it with rewardCount to
            // spot the last bubble.
            canvas[i].UserTag = index;
            canvas[i].Visible = false;

            iconImg[i] = mRoot.GetUI("Img_icon" + index) as CommonUI.Editor.UI.UEImageBox;
            iconImg[i].Visible = false;

            paopao[i] = mRoot.GetUI("Eff_qipao" + index) as CommonUI.Editor.UI.UEImageBox;
            paopao[i].Visible = false;

            baozha[i] = mRoot.GetUI("Eff_baozha" + index) as CommonUI.Editor.UI.UEImageBox;
            baozha[i].Visible = false;
        }
        ShowReward = false;
        gameWidth = Screen.width;
        gameHeight = Screen.height;
    }



    /// <summary>
    /// Starts each bubble's bobbing at a different phase and offset. Slot 0 begins with the +5
    /// step, slot 1 is shifted by 4 and takes a slower +7 step, and slot 2 is shifted by 14 and
    /// begins with the -5 step. After that every bubble loops through OnTop and OnUp, whose
    /// opposite 5-unit steps over 0.6 seconds cancel out.
    /// </summary>
    private void doMove(int index)
    {
        CommonUI.Editor.UI.UECanvas cvs = canvas[index];
        switch (index)
        {
            case 0:
                OnUp(cvs);
                break;
            case 1:
                cvs.Y = cvs.Y + 4f;
                OnMiddle(cvs);
                break;
            case 2:
                cvs.Y = cvs.Y + 14f;
                OnTop(cvs);
                break;
            default:
                break;
        }
    }

    private void OnUp(CommonUI.Editor.UI.UECanvas cvs)
    {
        CommonUI.Action.MoveAction moveAction = new CommonUI.Action.MoveAction();
        moveAction.TargetX = cvs.X;
        moveAction.TargetY = cvs.Y + 5f;
        moveAction.Duration = 0.6f;
        moveAction.TransitionsType = (int)CommonUI.Action.TransitionsType.Linear;
        moveAction.ActionFinishCallBack = OnUpFinish;
        cvs.AddAction(moveAction);
    }

    private void OnUpFinish(CommonUI.Action.IActionCompment sender)
    {
        CommonUI.Editor.UI.UECanvas gameNode = sender as CommonUI.Editor.UI.UECanvas;
        OnTop(gameNode);
    }

    private void OnMiddle(CommonUI.Editor.UI.UECanvas cvs)
    {
        CommonUI.Action.MoveAction moveAction = new CommonUI.Action.MoveAction();
        moveAction.TargetX = cvs.X;
        moveAction.TargetY = cvs.Y + 7f;
        moveAction.Duration = 1f;
        moveAction.TransitionsType = (int)CommonUI.Action.TransitionsType.Linear;
        moveAction.ActionFinishCallBack = OnMiddleFinish;
        cvs.AddAction(moveAction);
    }

    private void OnMiddleFinish(CommonUI.Action.IActionCompment sender)
    {
        CommonUI.Editor.UI.UECanvas gameNode = sender as CommonUI.Editor.UI.UECanvas;
        OnTop(gameNode);
    }

    /// <summary>
    /// OnTop and OnUp call each other through their finish callbacks, so the loop has no end of its
    /// own.
    /// </summary>
    private void OnTop(CommonUI.Editor.UI.UECanvas cvs)
    {
        CommonUI.Action.MoveAction moveAction = new CommonUI.Action.MoveAction();
        moveAction.TargetX = cvs.X;
        moveAction.TargetY = cvs.Y - 5f;
        moveAction.Duration = 0.6f;
        moveAction.TransitionsType = (int)CommonUI.Action.TransitionsType.Linear;
        moveAction.ActionFinishCallBack = OnTopFinish;
        cvs.AddAction(moveAction);
    }

    private void OnTopFinish(CommonUI.Action.IActionCompment sender)
    {
        CommonUI.Editor.UI.UECanvas gameNode = sender as CommonUI.Editor.UI.UECanvas;
        OnUp(gameNode);
    }

    private void OnBtnGet(CommonUI.Node.DisplayNode sender)
    {
        if (ShowReward)
        {
            doAnimClose();
        }
    }

    /// <summary>
    /// With no rewards it closes at once. Otherwise every shown slot plays its burst animation, and
    /// the chain runs through FloatPlayCallback and FloatMove to OnMoveFinish, which closes after
    /// the last slot.
    /// </summary>
    private void doAnimClose()
    {
        if (rewardCount == 0)
        {
            closeSelf();
            return;
        }
        for (int i = 0; i < rewardCount; i++)
        {
            baozha[i].Visible = true;
            baozha[i].PlayAnimate(0, 1, FloatPlayCallback);
        }
    }

    private void FloatPlayCallback(CommonUI.Action.IActionCompment callback)
    {
        CommonUI.Editor.UI.UEImageBox gameNode = callback as CommonUI.Editor.UI.UEImageBox;
        gameNode.Visible = false;
        // Relies on each burst image sitting directly under its slot canvas in the layout.
        CommonUI.Editor.UI.UECanvas data = gameNode.Parent as CommonUI.Editor.UI.UECanvas;
        FloatMove(data);
    }

    /// <summary>
    /// Lowers Y by 50 and fades the canvas out in parallel, both over 0.2 seconds; only the move
    /// reports completion.
    /// </summary>
    private void FloatMove(CommonUI.Editor.UI.UECanvas cvs)
    {
        CommonUI.Action.MoveAction moveAction = new CommonUI.Action.MoveAction();
        moveAction.TargetX = cvs.X;
        moveAction.TargetY = cvs.Y - 50f;
        moveAction.Duration = 0.2f;
        moveAction.ActionFinishCallBack = OnMoveFinish;
        cvs.AddAction(moveAction);

        CommonUI.Action.FadeAction fadeAction = new CommonUI.Action.FadeAction();
        fadeAction.TargetAlpha = 0;
        fadeAction.Duration = 0.2f;
        cvs.AddAction(fadeAction);
    }

    private void OnMoveFinish(CommonUI.Action.IActionCompment sender)
    {
        CommonUI.Editor.UI.UECanvas gameNode = sender as CommonUI.Editor.UI.UECanvas;
        gameNode.Visible = false;
        int index = gameNode.UserTag;
        // With 2 rewards, the canvas tagged 2 finishing its move closes the popup.
        if (index == rewardCount)
        {
            closeSelf();
        }
    }

    public bool ShowReward
    {
        get { return isShowReward; }
        set { isShowReward = value; }
    }

    public void OnShakedResponse(ShakedOverResponse response)
    {
        mResponse = response;
        doShowReward();
    }

    /// <summary>
    /// Runs from both the response callback and Update, so whichever comes last of the response,
    /// the loaded open effect and the elapsed wait triggers it; ShowReward makes it run once. The
    /// slot nodes are looked up again by name, shown, given the item icon from /Icon/ and set
    /// bobbing.
    /// </summary>
    private void doShowReward()
    {
        lock (m_ShowLock)
        {
            if (ShowReward == false && mEffectOpen != null && showRewardTimes <= 0f)
            {
				if(mResponse != null)
				{
	                rewardCount = mResponse.itemDataList.Count;
	                for (int i = 0; i < rewardCount; i++)
	                {
	                    ItemNetData itemNetData = mResponse.itemDataList[i];
	                    ItemBase itemBase = ItemManager.getInstance.getItem(itemNetData.mItemBase.itemId);
	                    Image img = MFUICommon.CreateImage(itemBase.getItemIcon(), "/Icon/", ".png");
	
	                    canvas[i] = mRoot.GetUI("Cvs_jiangli" + (i + 1)) as CommonUI.Editor.UI.UECanvas;
	                    canvas[i].Visible = true;
	
	                    iconImg[i] = mRoot.GetUI("Img_icon" + (i + 1)) as CommonUI.Editor.UI.UEImageBox;
	                    iconImg[i].Visible = true;
	                    iconImg[i].SetImage(img, null);
	
	                    paopao[i] = mRoot.GetUI("Eff_qipao" + (i + 1)) as CommonUI.Editor.UI.UEImageBox;
	                    paopao[i].Visible = true;
	
	                    baozha[i] = mRoot.GetUI("Eff_baozha" + (i + 1)) as CommonUI.Editor.UI.UEImageBox;
	                    baozha[i].Visible = false;
	
	                    doMove(i);
	                }
	                ShowReward = true;
				}
            }
        }
    }

    /// <summary>
    /// isDoneRequest lets only the first edge hit send the request. haveShaked switches Update to
    /// the reward branch when the shaking window ends, and the out effect is swapped for the open
    /// effect.
    /// </summary>
    private void RequestGetRedPack()
    {
        lock (m_MsgLock)
        {
            if (isDoneRequest == false)
            {
                haveShaked = true;
                shakeTimes = 0;
                disableTimes = 0;
                mRankingListSystem.RequestShakedOver(mRoleId);
                LoadEffOpen();
                DestroyEffObject(mEffectOutObj);
                isDoneRequest = true;
            }
        }
    }
    private void DestroyEffObject(GameObject gameObject)
    {
        if (gameObject != null)
        {
			UnityEngine.Object.DestroyObject(gameObject);
            gameObject = null;
        }
 


    }
    /// <summary>
    /// Destroys the out effect only after it has stopped playing.
    /// </summary>
    private void EffectOutObjDie()
    {
        if (mEffectOutObj != null && mEffectOut != null && mEffectOut.IsStop)
        {
            UnityEngine.Object.DestroyObject(mEffectOutObj);
            mEffectOutObj = null;
        }
    }

    private void LoadEffOut()
    {
		RegionResContainer res = RegionAPI.GetRegionRes();
		if (res != null)
        {
            string name = "ef_caidan_out";
            res.LoadUIEffect(name, RedPackOut);//加载普通特效
        }
    }
    /// <summary>
    /// Load callback: a null result leaves nothing to show. The effect is parented under the region
    /// effect root, every child takes the root's layer, and it plays from the root's local origin.
    /// With no root it is loaded but neither placed nor played.
    /// </summary>
    private void RedPackOut(UnityEngine.Object obj)
    {
        if(obj == null)
        {
            return;
        }

        mEffectOutObj = obj as GameObject;
        mEffectOut = mEffectOutObj.GetComponent<UnitEffectMono>();
        mEffectOut.DestroyWhenEnding = true;

        GameObject root = RegionAPI.GetRegionRes().EffParent;
        if (null == root) 
        {
            return;
        }
        mEffectOutObj.transform.parent = root.transform;
        mEffectOutObj.layer = root.layer;
        
        Transform[] tranList = mEffectOutObj.GetComponentsInChildren<Transform>();
        foreach(Transform tran in tranList)
        {
            tran.gameObject.layer = root.layer;
        }
        mEffectOutObj.transform.localPosition = Vector3.zero;
        mEffectOutObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        mEffectOut.Play(0);
    }

    /// <summary>
    /// mEffectOpen is set in RedPackOpen, and doShowReward waits for it.
    /// </summary>
    private void LoadEffOpen()
    {
		RegionResContainer res = RegionAPI.GetRegionRes();
		if (res != null)
        {
            string name = "ef_caidan_open";
            res.LoadUIEffect(name, RedPackOpen);//加载
        }
    }


    /// <summary>
    /// When isSendMail is 0 it shows one prompt per reward item, passing the item id twice and then
    /// the count. It then destroys both effects and removes the popup.
    /// </summary>
    private void closeSelf()
    {

		if (mResponse != null) 
		{
			if(mResponse.isSendMail == 0)
			{
				for(int i=0;i<mResponse.itemDataList.Count;i++)
				{
					ItemNetData itemNetData = mResponse.itemDataList[i];
					int itemId=itemNetData.mItemBase.itemId;
					HerosPrompt.Prompt(new Talnenia.Net.Message( 60300110, new String[] { itemId.ToString(), itemId.ToString(),itemNetData.mItemBase.itemNum.ToString() }),null,null,false);
				}
			}
		}
        DestroyEffObject(mEffectOutObj);
        DestroyEffObject(mEffectOpenObj);
        RemoveFromParent(true);
    }

    /// <summary>
    /// Same placement as RedPackOut, but the effect is marked DestroyBySelf.
    /// </summary>
    private void RedPackOpen(UnityEngine.Object obj)
    {
        if (obj == null)
        {
            return;
        }
        mEffectOpenObj = obj as GameObject;
        mEffectOpen = mEffectOpenObj.GetComponent<UnitEffectMono>();
        mEffectOpen.DestroyBySelf = true;

        GameObject root = RegionAPI.GetRegionRes().EffParent;
        if (null == root)
        {
            return;
        }
        mEffectOpenObj.transform.parent = root.transform;
        mEffectOpenObj.layer = root.layer;

        Transform[] tranList = mEffectOpenObj.GetComponentsInChildren<Transform>();
        foreach (Transform tran in tranList)
        {
            tran.gameObject.layer = root.layer;
        }
        mEffectOpenObj.transform.parent = root.transform;
        mEffectOpenObj.transform.localPosition = Vector3.zero;
        mEffectOpenObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        mEffectOpen.Play(0);
    }

    /// <summary>
    /// While mDelyTimes is 3 or more nothing happens. When it reaches 0 the sound plays and the out
    /// effect loads, and then duration counts down the 3-second shaking window. With a 5000 ms
    /// delay, shaking runs from about 5 to 8 seconds.
    /// </summary>
    protected override void Update(float deltaTime)
    {
        mDelyTimes -= deltaTime;
        if (mDelyTimes >= 3f)
        {
            return;
        }

        if (isLoadAnim == false && mDelyTimes <= 0)
        {
            CommonUI.Sound.SoundManager.GetInstance().PlaySound("eggBgs");
            LoadEffOut();
            isLoadAnim = true;
        }
        if (!isLoadAnim)
        {
            return;
        }

        duration -= deltaTime;
        if (duration <= 0)
        {
            // After the window: with a shake registered, the reward wait, display and auto-close
            // timers run; without one, the popup closes.
            if (haveShaked)
            {
                showRewardTimes -= deltaTime;
                if (showRewardTimes <= 0f)
                {
                    doShowReward();
                }
                if (ShowReward)
                {
                    closetTime -= deltaTime;
                    if (isDoanimaClose == false && closetTime <= 0f)
                    {
                        isDoanimaClose = true;
                        doAnimClose();
                    }
                }
            }
            else
            {
                if (mEffectOut != null && mEffectOut.IsStop)
                {
                    closeSelf();
                }
                else
                {
                    closeSelf();
                }
            }
            return;
        }

        // Accelerometer samples are taken at most every 0.1 seconds, with deltaTime accumulating
        // between them.
        diffTime += deltaTime;
        if (diffTime < 0.1f)
        {
            return;
        }

        float x = Input.acceleration.x;
        float y = -Input.acceleration.y;
        float z = Input.acceleration.z;
        float sqrt = Mathf.Sqrt(x * x + y * y + z * z);
        // With a 0.1-second sample, 1000 times the magnitude must reach shakeThreshold, so the
        // default 10000 needs a magnitude of 10. Weaker samples count in disableTimes and restart
        // the interval.
        float acceleration_speed_2 = sqrt * diffTime * 10000;
        if (acceleration_speed_2 < shakeThreshold)
        {
            disableTimes++;
            diffTime = 0f;
            return;
        }
        shakeTimes++;
        
        // Treats the sample as acceleration over the interval: x of -1 at 0.1 seconds gives 0.5 *
        // -1 * 0.01 * 100000 = -500, taking posX from 0 to -500, which clamps to 200 and sets
        // left.
        float deltaX = 0.5f * x * diffTime * diffTime * 100000;
        float deltaY = 0.5f * y * diffTime * diffTime * 100000;
        posX += deltaX;
        posY += deltaY;
        // Positions clamp to 200 at the low end and to the cached screen size at the high end;
        // each edge hit latches its flag.
        if (posX < 200)
        {
            posX = 200;
            left = true;
        }
        else if (posX > gameWidth)
        {
            posX = gameWidth;
            right = true;
        }
        if (posY < 200)
        {
            posY = 200;
            up = true;
        }
        else if (posY > gameHeight)
        {
            posY = gameHeight;
            down = true;
        }
        diffTime = 0f;
        // Reaching both vertical or both horizontal edges counts as a shake. Vibration happens
        // only on the first one, and RequestGetRedPack ignores repeats.
        if (up && down || left && right)
        {
            if (!haveShaked)
            {
                Handheld.Vibrate();
            }
            RequestGetRedPack();
        }
    }

    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }

    /// <summary>
    /// Resets the shake and reward state, unsubscribes from the response event and clears Instance
    /// so the next Play builds a new popup.
    /// </summary>
    public override void UnInit()
    {
        mResponse = null;
        isShowReward = false;
        isDoanimaClose = false;
        rewardCount = 0;
        mRankingListSystem.OnShakeesponse -= new RankingListSystem.HanledShakeOver(OnShakedResponse);
        mMoveTarget = null;
        Instance = null;
        haveShaked = false;
        shakeTimes = 0;
        disableTimes = 0;
        isLoadAnim = false;
        isDoneRequest = false;
        mRoot = null;
    }
}

/*
 * Turns finger, drag and keyboard input in battle into calls on the IInputHandler set by Init; the
 * handler's boolean answers decide whether the next fallback runs. A press is not handled at once.
 * FingerDown stores the finger and position, a base-class callback sets isCanClick, and LateUpdate
 * then runs DoClick once for that press. One finger at a time owns the joystick through
 * mYaoGanIndex, and while it is set, drags from other fingers are ignored. Start and OnDestroy
 * install and remove a RegionUIForm as the UI system's HUD filter.
 */
using UnityEngine;

public class FSBattle : FingerControlBase
{
    private IInputHandler m_BattleRun;
    private Camera uiCamera;
    /// <summary>
    /// Set by the base class's begin, click and stationary callbacks and consumed in the next
    /// LateUpdate.
    /// </summary>
    private bool isCanClick = false;
    private bool isDown = false;
    private Vector2 mFingerPos;
    private Vector2 mDownPos;
    private bool m_bEnable;
    //摇杆触摸id
    private int mYaoGanIndex = -1;
    // Down触摸Index
    private int mDownIndex = -1;

    private Vector2 PosUp = new Vector2(0f, 1f);
    private Vector2 PosDown = new Vector2(0f, -1f);
    private Vector2 PosLeft = new Vector2(-1f, 0f);
    private Vector2 PosRight = new Vector2(1f, 0f);
    public void Init(IInputHandler input)
    {
        m_BattleRun = input;
        currentCamera = Camera.main;
        // Layer 31 is also the layer that IsUILayer raycasts against.
        uiCamera = NGUITools.FindCameraForLayer(31);
    }
    public override void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos)
    {
    }
    void DoClick()
    {
        if (m_BattleRun == null)
        {
            return;
        }
        if (this.IsUILayer())
        {
            return;
        }
        GameObject go = PickObject(mDownPos);
        if (go == null)
        {
            return;
        }
        // The handler first gets the object under the press. Only if it declines does it get the
        // hit point, and only if both decline does the press open the joystick.
        if (m_BattleRun.OnFSClick(go))
        {
            return;
        }
        Vector3 hit = PickObjectPos(mDownPos);
        if (m_BattleRun.OnFSClick(hit))
        {
            return;
        }
        //摇杆控制
        DoYaoGan();
    }
    // 摇杆展开
    private void DoYaoGan()
    {
        if (!BattleAPI.IsInStory)
        {
            // The joystick opens only outside story playback, when no finger owns it and the
            // handler accepts the press position. It is then moved to that same position straight
            // away.
            if (mYaoGanIndex == -1 &&m_BattleRun.YaoGanStart(mDownPos))
            {
                mYaoGanIndex = mDownIndex;
                m_BattleRun.YaoGanMove(mDownPos);
            }
        }
    }
    // Down 点击状态清理
    private void ClearYaoGan(int fingerIndex, Vector2 fingerPos)
    {
        // Lifting the pressing finger cancels a click that is still waiting for LateUpdate.
        if (mDownIndex == fingerIndex)
        {
            isDown = false;
        }
        if (mYaoGanIndex == fingerIndex)
        {
            ClearYaoGan();
        }else if (mYaoGanIndex == -1 && mDownIndex == fingerIndex) { 
            ClearYaoGan();
        }
    }
    // 摇杆清理
    public void ClearYaoGan()
    {
        mDownIndex = -1;
        mYaoGanIndex = -1;
        if (m_BattleRun != null)
        {
            m_BattleRun.YaoGanEnd(Vector2.zero);
        }
    }

    public override void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if (m_BattleRun == null)
        {
            return;
        }
        isDown = true;
        mDownIndex = fingerIndex;
        mDownPos = fingerPos;
    }

    public override void FingerGestures_OnFingerDoubleTap(int fingerIndex, Vector2 fingerPos)
    {
    }
    public override void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        if (m_BattleRun == null)
        {
            return;
        }
        // Joystick and press state are cleared before the UI check, so lifting a finger over UI
        // still releases the joystick.
        ClearYaoGan(fingerIndex, fingerPos);
        if (this.IsUILayer())
        {
            return;
        }
        GameObject go = PickObject(fingerPos);
        if (go == null)
        {
            return;
        }
        Vector3 hit = PickObjectPos(fingerPos);
        m_BattleRun.OnFSUp(hit);
    }

    public override void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (m_BattleRun == null)
        {
            return;
        }
        if (mYaoGanIndex != -1 && mYaoGanIndex == fingerIndex)
        {
            // Dragging the owning finger off screen closes the joystick and frees it for another
            // finger.
            if (!IsInScreen(fingerPos))
            {
                m_BattleRun.YaoGanEnd(fingerPos);
                mYaoGanIndex = -1;
                return;
            }
            // If the handler rejects the move, the event falls through and is still dropped below,
            // because the joystick remains owned.
            if (m_BattleRun.YaoGanMove(fingerPos))
            {
                return;
            }
        }
        if (mYaoGanIndex != -1)
        {
            return;
        }
        if (this.IsUILayer())
        {
            return;
        }
        GameObject go = PickObject(fingerPos);
        if (go == null)
        {
            return;
        }
        Vector3 hit = PickObjectPos(fingerPos);
        m_BattleRun.OnDragMove(hit);
    }

    public override void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        if (m_BattleRun == null)
        {
            return;
        }

        // Ownership is released only when the handler accepts the end; otherwise the finger keeps
        // the joystick.
        if (mYaoGanIndex != -1 && mYaoGanIndex == fingerIndex && m_BattleRun.YaoGanEnd(fingerPos))
        {
            mYaoGanIndex = -1;
            return;
        }
        if (mYaoGanIndex != -1)
        {
            return;
        }
        if (this.IsUILayer())
        {
            return;
        }
        GameObject go = PickObject(fingerPos);
        if (go == null)
        {
            return;
        }
        Vector3 hit = PickObjectPos(fingerPos);
        m_BattleRun.OnDragEnd(hit);
    }

    public override void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        if (m_BattleRun == null)
        {
            return;
        }
        // A drag can open the joystick directly, but only after a base callback has set isCanClick
        // and while no finger owns it.
        if (isCanClick && mYaoGanIndex == -1 && m_BattleRun.YaoGanStart(fingerPos))
        {
            mYaoGanIndex = fingerIndex;
            return;
        }
        if (mYaoGanIndex != -1)
        {
            return;
        }
        if (this.IsUILayer())
        {
            return;
        }
        GameObject go = PickObject(fingerPos);
        if (go == null)
        {
            return;
        }
        Vector3 hit = PickObjectPos(fingerPos);
        m_BattleRun.OnDragBegin(hit);
    }

    public override void FingerGestures_OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
    }

    public override void Up()
    {
        if (m_BattleRun != null)
            m_BattleRun.WASD(PosUp);
    }

    public override void Down()
    {
        if (m_BattleRun != null)
            m_BattleRun.WASD(PosDown);
    }

    public override void Left()
    {
        if (m_BattleRun != null)
            m_BattleRun.WASD(PosLeft);
    }

    public override void Right()
    {
        if (m_BattleRun != null)
            m_BattleRun.WASD(PosRight);
    }

    public override void KeyDown(KeyCode kc)
    {
        base.KeyDown(kc);
        if (m_BattleRun != null)
            m_BattleRun.OnFSKeyDown(kc);
    }

    public override void KeyUp(KeyCode kc)
    {
        base.KeyUp(kc);
        if (m_BattleRun != null)
        {
            m_BattleRun.OnFSKeyUp(kc);
            // Any key release resets the WASD direction to zero.
            m_BattleRun.WASD(Vector2.zero);
        }
    }

    void LateUpdate()
    {
        UpDateClick();
    }

    public override void Update()
    {
        base.Update();
        if (this.IsUILayer())
        {
            return;
        }


    }

    public override bool IsUILayer()
    {
        bool isui = base.IsUILayer();
        if (isui)
        {
            return isui;
        }
        if (uiCamera == null)
        {
            uiCamera = UICamera.currentCamera;
        }
        if (uiCamera != null)
        {
            // The ray uses the mouse position, not a finger position. The mask int.MinValue has
            // only bit 31 set, so only colliders on layer 31 count as UI.
            Ray Mray = uiCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(Mray, Mathf.Infinity, int.MinValue))
            {
                return true;
            }
        }
        return false;
    }

    private void InitRegionForm()
    {
        if (mRegionUIForm == null)
            mRegionUIForm = new RegionUIForm(this);
    }

    private void UninitRegionForm()
    {
        if( mRegionUIForm != null )
        {
            // The form is removed from its parent before it is disposed and the field is cleared,
            // so OnRegionLoaded can later create a fresh one.
            mRegionUIForm.RemoveFromParent(true);
            mRegionUIForm.Dispose();
            mRegionUIForm = null;
        }
    }

    void Start()
    {
        OnRegionLoaded();
    }

    void OnDestroy()
    {
        OnRegionUnloaded();
    }

    private RegionUIForm mRegionUIForm;

    public void OnRegionLoaded()
    {
        InitRegionForm();
        MFUISystem.SetHUDFilter(mRegionUIForm);
    }

    public void OnRegionUnloaded()
    {
        UninitRegionForm();
        MFUISystem.SetHUDFilter(null);
    }

    public override void OnBeginCallBack()
    {
        isCanClick = true;
    }

    public override void OnClickCallBack()
    {
        isCanClick = true;
    }

    public override void OnStationaryCallBack()
    {
        isCanClick = true;
    }

    void UpDateClick()
    {
        // isCanClick is cleared on the first frame it is seen, so each callback runs DoClick at
        // most once for a pending press.
        if (isCanClick)
        {
            isCanClick = false;
            if (isDown)
            {
                isDown = false;
                DoClick();
            }
        }
    }
}

/*
 * Turns a finger drag outside the UI layer into one role selection on RoleSystem. The CurrentLock
 * flag blocks a new selection until the previous one calls back UnLock.
 */
using UnityEngine;


public class LoginFingerGesture : FingerControlBase {

    RoleSystem loginSystem;
    Vector2 beginFingerPos = Vector2.zero;

    public override bool IsUILayer()
    {
        if (base.IsUILayer())
        {
            return true;
        }
        return false;
    }

	void Start () 
    {
        loginSystem = GameSystem.GetGameSystem<RoleSystem>();
	}

    void OnDestory()
    {
        loginSystem = null;
    }

    public override void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        if (IsUILayer())
        {
            return;
        }
        
        beginFingerPos = fingerPos;
    }
    public override void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (IsUILayer())
        {
            return;
        }
        
        float distance = (beginFingerPos - fingerPos).sqrMagnitude;
        // Compares squared distance, so 16 means 4 units: a move of (3,3) gives 18 and selects,
        // while (2,3) gives 13 and is ignored.
        if (distance < 16f)
        {
            return;
        }

        if(loginSystem.CurrentLock)
        {
            return;
        }
        //防止快速滑动角色导致人物选中或介绍错乱,增加锁
        loginSystem.CurrentLock =  true;
        // beginFingerPos is not moved here, so after UnLock a drag that is still past the
        // threshold selects again.
        loginSystem.SelectedRoleByType(UnLock);
   
    }
    public override void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        if (IsUILayer())
        {
            return;
        }
        
        beginFingerPos = fingerPos;

    }

    void UnLock()
    {
        loginSystem.CurrentLock = false;
        loginSystem.SelectedRoleShowUI();
    }

}

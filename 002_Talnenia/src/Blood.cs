/*
 * Health bar and level badge that follow a battle unit's head on the NGUI layer. Init decides
 * visibility from the unit type and battle mode. setBlood updates the fill and decides whether the
 * bar stays visible. Update places the bar over the unit's head each frame while it should show,
 * and deactivates it otherwise. Visibility is carried by showBlood and NotShow, which are changed
 * by Start, Init, setShowTime and setBlood.
 */
using System;
using UnityEngine;

public class Blood : MFMonoBehaviour
{
    /// <summary>
    /// -1 marks that setBlood has not run yet. The first call only records the value and leaves
    /// visibility unchanged.
    /// </summary>
    private float lastBlood = -1;
    private float lastTime = -1f;//上次伤血的显示时间
    private float showTime = 2.0f;//伤血显示时间
    public UISprite up;
    public UISprite bg;
    public UISprite lv1;
    public UISprite lv2;
    public bool isBoss;
    public UnitCell root;
    public UILabel UserName;
    float cur;//当前血量
    float max;//满血量
    string blood = string.Empty;
    bool showBlood = false;
    bool NotShow = false;
    // ngui根节点
    public Transform uiRoot;

    void Start()
    {
        blood = string.Empty;
        showBlood = false;
    }

    public void Init(UnitCell actor)
    {
        root = actor;
        if (actor.unitType == UnitType.Unit_Teammate ||
            actor.unitType == UnitType.Unit_Enemy)
        {
            // Teammates and enemies get an endless show time, so their bars appear at once and
            // never time out. Returning to full health does not hide them either, because that
            // path checks for a finite showTime.
            this.setShowTime(float.MaxValue);
            if (BattleAPI.Type == BattleType.PVP)
            {
                setName(actor.netData.UnitName,actor.unitType);
            }
        }
        else
        {
            // For other units, NotShow is set in PVP battles of type P_TT and in PaiWei battles.
            // Update then keeps the bar deactivated, whatever setBlood decides.
            if (BattleAPI.Type == BattleType.PVP && BattleAPI.PType == PVPType.P_TT)
            {
                this.NotShow = true; //天梯不显示怪物血条
            }
            if (BattleAPI.Type == BattleType.PaiWei)
            {
                this.NotShow = true; //师门,好友切磋不显示怪物血条
            }
        }
    }
    public void setShowTime(float time)
    {
        this.showBlood = true;
        this.gameObject.SetActive(true);
        this.showTime = time;
    }

    public void setName(string name,UnitType ut)
    {
        if (this.UserName != null)
        {
            this.UserName.text = name;
            if (ut == UnitType.Unit_Teammate)
            {
                this.UserName.color = Color.green;
            }
            else
            {
                this.UserName.color = Color.red;
            }
        }
        
    }

    public void setBlood(float _cur, float _max)
    {
        cur = _cur;
        max = _max;
        if (this.up != null)
        {
            // The fill is cur / max, so 300 out of 1200 shows a quarter of the bar.
            this.up.fillAmount = cur / max;
        }
        //对比血量变化
        if (lastBlood == -1)
        {

            lastBlood = cur;

        }
        else
        {
            //有变化
            if (lastBlood != cur)
            {
                lastBlood = cur;//设定
                //满血 永不消失
                if (cur != max)
                {
                    // A change that leaves the unit below max restarts the show-time window from
                    // now and makes the bar visible.
                    lastTime = Time.time;
                    showBlood = true;
                    this.gameObject.SetActive(true);
                }
                else
                {
                    if (showTime != float.MaxValue)
                    {
                        showBlood = false;
                    }
                }
            }
            else
            {
                // With no change, the bar hides once more than showTime seconds have passed since
                // the last change. For example, with showTime 2 and a hit at 10 s, a call at 12.5
                // s hides it. This check runs only when setBlood is called again.
                if ((Time.time - lastTime) > showTime)
                {
                    showBlood = false;
                }
            }
        }
    }

    public void SetLv(int lv)
    {
        // The level is split into tens and ones digits, each shown as a sprite named img_lvnu_0
        // plus the digit. Level 35 gives 3 and 5. Level 7 hides the tens sprite and moves the ones
        // sprite 5 units left.
        int i = lv / 10;
        int j = lv % 10;

        if (i > 0)
        {
            lv1.gameObject.SetActive(true);
        }
        else
        {
            lv1.gameObject.SetActive(false);
            float x = lv2.gameObject.transform.localPosition.x - 5;
            float y = lv2.gameObject.transform.localPosition.y;
            lv2.gameObject.transform.localPosition = new Vector3(x, y, 0);
        }

        string name = "img_lvnu_0";
        lv1.spriteName = name + i.ToString();
        lv2.spriteName = name + j.ToString();
    }

    void Update()
    {
        if (!NotShow && showBlood)
        {
            this.gameObject.SetActive(true);
            if (root!=null && Camera.main != null && transform!=null)
            {
                transform.localEulerAngles = Vector3.zero;
                // The head position goes from world to screen through the main camera, then from
                // screen to world through the NGUI camera, so the bar sits over the unit on the UI
                // layer.
                transform.position = ScreenPointToNGUIInScreenWithoutAnchor(Camera.main.WorldToScreenPoint(root.GetHeadPos()));
                //设置为同一个缩放
                float uilocalscalef = UICamera.currentCamera.orthographicSize;
                transform.localScale = new Vector3(uilocalscalef, uilocalscalef, uilocalscalef);
            }
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    Vector3 ScreenPointToNGUIInScreenWithoutAnchor(Vector3 screenPoint)
    {
        Vector3 worldPoint = Vector3.zero;
        // Without a current UI camera, the bar is placed at the world origin.
        if (UICamera.currentCamera != null)
        {
            worldPoint = UICamera.currentCamera.ScreenToWorldPoint(screenPoint);
        }

        return worldPoint;
    }

    public void Clear()
    {
        this.up = null;
        this.bg = null;
        this.lv1 = null;
        this.lv2 = null;
        this.root = null;
        if (this.gameObject != null)
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    protected override void MFOnDestroy()
    {
        // Destruction runs Clear, which drops the sprite and unit references before the base
        // cleanup runs.
        Clear();
        base.MFOnDestroy();
    }
}

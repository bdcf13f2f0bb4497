/*
 * Shows floating combat numbers and creates overhead HP bars. Start hides the number sprites and
 * fills a fixed ring of UnitCount HurtTip objects from ObjectPool, and OnDestroy returns them.
 * ShowHintNum takes the next tip in the ring, sets its position, style and colour, and activates
 * it, so once all tips have been used the oldest is reused. AddBlood clones an HP bar template
 * chosen by unit type.
 */
using UnityEngine;

public class BattleNumberManager : MonoBehaviour
{
    public UISlicedSprite[] m_Common_Number;          //公共战斗数字
    public UISlicedSprite[] m_Monster_Number;          //怪物战斗数字	
    public UISlicedSprite[] m_Blood_Number;          //血量数字	
    public UISlicedSprite[] m_Baoji_Number;          //暴击数字	

    public UISprite m_TimeNum1;
    public UISprite m_TimeNum2;
    public UISprite m_TimeNum3;

    public GameObject mTeamHp;
    public GameObject mSoldierHp;
    public GameObject mEliteHp ;
    public GameObject mOrdinaryHp;
    public GameObject mBossHp ;
    public Blood blood;
    public HurtTip hurtTip;
    private GameObject hit;
    public bool isUpdate;
    private float m_time;
    public HurtTip[] mHurtTip;
    public int usingIndex = 0;
    private int num = 60;
    public int UnitCount = 20;
    void Start()
    {
        // Only the common and monster number arrays are hidden; the blood and crit arrays are left
        // as they are.
        foreach(UISlicedSprite item in m_Common_Number)
        {
            item.enabled = false;
        }

        foreach (UISlicedSprite item in m_Monster_Number)
        {
            item.enabled = false;
        }
        CreateObjectPool();

    }

    void OnDestroy()
    {
        DestroyObjectPool();
    }
    /// <summary>
    /// 创建伤害数字对象池
    /// </summary>
    private void CreateObjectPool()
    {
       

        // The ring is sized once at Start, so changing UnitCount later does not resize it.
        // usingIndex wraps against the array length.
        mHurtTip = new HurtTip[UnitCount];
        for (int i = 0; i < mHurtTip.Length; i++)
        {
            mHurtTip[i] = ObjectPool.Spawn<HurtTip>(hurtTip);
            // With the default of 20, the tips are named HurtTip_0 through HurtTip_19.
            mHurtTip[i].name = "HurtTip_"+i;
        }
    }
    /// <summary>
    /// 回收伤害数字对象池
    /// </summary>
    private void DestroyObjectPool()
    {
        // Returns early if the pool was never created. Because the array is set to null after
        // recycling, a second call does nothing.
        if (mHurtTip == null) return;
        for (int i = 0; i < mHurtTip.Length; i++)
        {
            ObjectPool.Recycle<HurtTip>(mHurtTip[i]);
        }
        mHurtTip = null;
    }
    void Update()
    {
    }

    /// <summary>
    /// Restarts the object's TweenScale from 3 down to 1.
    /// </summary>
    void OnComplete(UITweener tween)
    {
        TweenScale ts = tween.gameObject.GetComponent<TweenScale>();
        ts.from = new Vector3(3, 3, 1);
        ts.to = new Vector3(1, 1, 1);
        ts.Reset();
        ts.Play(true);
    }

    private Vector3 ScreenPointToNGUIWithoutAnchor(Vector3 screenPoint)
    {
        Vector3 worldpoint = Vector3.zero;
        worldpoint = UICamera.currentCamera.ScreenToWorldPoint(screenPoint);
        return worldpoint;
    }

    /// <summary>
    /// 在屏幕位置显示伤害或回复数字
    /// </summary>
    public void ShowHintNum(HintType type, Vector3 screenPos, float _num, bool isBaoji, bool isActor = false)
    {
        if (hurtTip == null)
            return;
        //回血字体
        bool bHeal = false;

        // The cast truncates toward zero, so 0.7 becomes 0 and nothing is shown. A negative value
        // is a heal shown by its size: -35.6 becomes -35 and is displayed as 35 in green.
        int n = (int)_num;
        if (n == 0)
        {
            return;
        }
        if (n < 0)
        {

            bHeal = true;
            n = -n;
        }
        HurtTip tip = null;
        // With 20 tips, the 21st call wraps to index 0 and reuses the first tip, even if it is
        // still on screen.
        if (usingIndex == mHurtTip.Length)
            usingIndex = 0;
        tip = mHurtTip[usingIndex];
        usingIndex++;

        if (tip)
        {
            tip.transform.parent = tip.uiRoot;
            tip.transform.localScale = hurtTip.transform.localScale;
            // For ht_Num the style priority is heal, then damage to the actor, then crit, then
            // normal attack. Other hint types always use the attack style but still take their
            // colour from the same order below.
            if (type == HintType.ht_Num)
            {
                if (bHeal)
                {
                    tip.InitTip(ScreenPointToNGUIWithoutAnchor(screenPos), HurtTipType.HurtTip_Huifu);
                }
                else if (isActor)
                {
                    tip.InitTip(ScreenPointToNGUIWithoutAnchor(screenPos), HurtTipType.HurtTip_Shouji);
                }
                else if (isBaoji)
                {
                    tip.InitTip(ScreenPointToNGUIWithoutAnchor(screenPos), HurtTipType.HurtTip_Baoji);
                }
                else
                {
                    tip.InitTip(ScreenPointToNGUIWithoutAnchor(screenPos), HurtTipType.HurtTip_Gongji);
                }
            }
            else
            {
                tip.InitTip(ScreenPointToNGUIWithoutAnchor(screenPos), HurtTipType.HurtTip_Gongji);

            }

            // Heals are green, damage to the actor is red, crits are yellow and everything else is
            // white.
            if (bHeal)
            {
                tip.InitNumber(n, Color.green);
            }
            else if (isActor)
            {
                tip.InitNumber(n, Color.red);
            }
            else if (isBaoji)
            {
                tip.InitNumber(n, Color.yellow);
            }
            else
            {
                tip.InitNumber(n, Color.white);
            }
            tip.gameObject.SetActive(true);
            // hit holds the most recently shown tip.
            hit = tip.gameObject;
        }
    }

    public Blood AddBlood(UnitType type)
    {
        GameObject obj = GetBlood(type);
        if (obj != null)
        {
            GameObject bloodObj = (GameObject)GameObject.Instantiate(obj);
            bloodObj.SetActive(true);
            Blood tempBlood = bloodObj.GetComponent<Blood>();
            // The clone goes under the uiRoot of its own Blood component, and the caller keeps the
            // returned bar.
            bloodObj.transform.parent = tempBlood.uiRoot;
            return tempBlood;
        }
        return null;
    }

    private GameObject GetBlood(UnitType type)
    {
        GameObject tempObj = null;
        switch (type)
        {
            // Unit_End shares the boss bar and Unit_Enemy shares the elite bar. Any unlisted type
            // returns null, so AddBlood returns null as well.
            case UnitType.Unit_End:
            case UnitType.Unit_Boss:
                tempObj = mBossHp;
                break;
            case UnitType.Unit_Elite:
                tempObj = mEliteHp;
                break;
            case UnitType.Unit_Soldier:
                tempObj = mSoldierHp;
                break;
            case UnitType.Unit_Teammate:
                tempObj = mTeamHp;
                break;

            case UnitType.Unit_Enemy:
                tempObj = mEliteHp;
                break;
            case UnitType.Unit_Mob:
                tempObj = mOrdinaryHp;
                break;
            default:
                break;
        }
        return tempObj;
    }


}

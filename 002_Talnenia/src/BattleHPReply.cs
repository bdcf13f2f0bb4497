/*
 * Runs the HP potion button, which has an icon, a cooldown overlay, the remaining count in up to
 * two digit sprites and a ready effect. Taps on the icon call the OnClickHPReply delegate supplied
 * by the owner. Init sets the icon and count, while the owner calls SetCD and ShowEffect.
 */
using UnityEngine;

public class BattleHPReply : MonoBehaviour {

    public delegate void HandlerClickHPReply();
    public HandlerClickHPReply OnClickHPReply;

    public UISprite mIcon;
    public UISprite mCD;
    public UISprite mNum1;
    public UISprite mNum2;
    public UISprite mNum3;
    public UISprite mEffect;
    private int mHpNum;
    void Start()
    {
        // Click and press-down are both routed to the handler, so each of them invokes
        // OnClickHPReply.
        UIEventListener.Get(mIcon.gameObject).onClick = OnClickHP;
        UIEventListener.Get(mIcon.gameObject).onPress = OnClickHP;
        mNum1.gameObject.transform.localScale = new Vector3(18,23,0);
        mNum2.gameObject.transform.localScale = new Vector3(18, 23, 0);
        mNum3.gameObject.transform.localScale = new Vector3(18, 23, 0);
        mEffect.gameObject.SetActive(false);        
    }

    void Update()
    {
    }

    public void Init(string icon ,int num)
    {
        if(icon != null)
        {
            SetIcon(icon);
        }        
        SetNum(num);
    }

    private void SetIcon(string icon)
    {
        mIcon.spriteName = icon; 
    }

    public void SetNum(int num)
    {
        // The raw count is stored before clamping, so ShowEffect sees the true count even when it
        // is above 99.
        mHpNum = num;
        mNum1.gameObject.SetActive(false);
        mNum2.gameObject.SetActive(false);
        mNum3.gameObject.SetActive(false);

        // Only two digits fit, so any count over 99 is shown as 99.
        if (num > 99)
        {
            num = 99;
        }
        int num1 = num % 10;
        int num2 = num % 100 /10;

        // Two-digit counts use mNum3 for tens and mNum2 for units, and single digits use mNum1
        // alone. For example, 42 gives mNum3 "hp_4" and mNum2 "hp_2", while 7 or 0 shows only
        // mNum1.
        if (num2 > 0)
        {
            mNum2.spriteName = "hp_" + num1.ToString();
            mNum3.spriteName = "hp_" + num2.ToString();
            mNum2.gameObject.SetActive(true);
            mNum3.gameObject.SetActive(true);
        }
        else
        {
            mNum1.spriteName = "hp_" + num1.ToString();
            mNum1.gameObject.SetActive(true);
        }
    }

    public void SetCD(float vlaue)
    {
        mCD.fillAmount = vlaue;
    }

   
    private void OnClickHP(GameObject obj)
    {
        if (OnClickHPReply != null)
        {
            OnClickHPReply();
        }
    }

    private void OnClickHP(GameObject obj,bool press)
    {
        if (press && OnClickHPReply != null)
        {
            OnClickHPReply();
        }
    }
    /// <summary>
    /// The effect turns on when potions remain, but any non-zero cooldown fill then turns it off.
    /// It ends up shown only when the count is above 0 and the fill is exactly 0. With a count of 0
    /// and no cooldown, it keeps its current state.
    /// </summary>
    public void ShowEffect()
    {
        if (mHpNum > 0)
        {
            mEffect.gameObject.SetActive(true);
        }

        if (mCD.fillAmount != 0)
        {
            mEffect.gameObject.SetActive(false);
        }
    }
}

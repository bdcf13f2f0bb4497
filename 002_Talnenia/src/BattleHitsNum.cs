/*
 * Shows the combo hit counter. PlayAin activates the panel, draws up to three digits, pulses the
 * number's scale up and back, plays an alpha tween on the first digit and resets a two-second
 * window. Update drains that window into a fill bar and hides the whole object when it runs out,
 * so each new hit extends the display. Start fetches both tweens once and leaves them disabled
 * until played.
 */
using UnityEngine;

public class BattleHitsNum : MonoBehaviour {
    public UISprite mHits1;
    public UISprite mHits2;
    public UISprite mHits3;

    public UISprite mHitstTime;
    public GameObject mNum;

    private TweenScale ts;
    private TweenAlpha ta;

    private int second;
    private float time;
    private float hitTime;
 

    private bool start;
	void Start () 
    {
         ts = mNum.gameObject.GetComponent<TweenScale>();
         ta = mHits1.gameObject.GetComponent<TweenAlpha>();
         ts.enabled = false;
         ta.enabled = false;
	}

    void Update()
    {
        if (start)
        {
            // hitTime falls from 2, and the fill is hitTime/2, so 0.5 s left gives a fill of 0.25.
            hitTime -= Time.deltaTime;
            if (hitTime < 0)
            {
                // Deactivating the object also stops Update until PlayAin activates it again.
                this.gameObject.SetActive(false);
                start = false;
            }
            mHitstTime.fillAmount = hitTime / 2;
        }
    }

    public void PlayAin(int num)
    {
        // 999 is the largest value that three digit sprites can hold.
        if (num > 999)
        {
            num = 999;
        }
        this.gameObject.SetActive(true);
        hitTime = 2;
        start = true;
        // Digits are taken from the right: 253 gives num1=3, num2=5 and num3=2. Only as many
        // sprites as there are digits are made visible.
        int num1 = num % 10;
        int num2 = num % 100 / 10;
        int num3 = num / 100;
        mHits1.gameObject.SetActive(false);
        mHits2.gameObject.SetActive(false);
        mHits3.gameObject.SetActive(false);
 
        if (num < 10)
        {
            mHits1.gameObject.SetActive(true);
        }
        else if (num < 100)
        {
            mHits1.gameObject.SetActive(true);
            mHits2.gameObject.SetActive(true);
        }
        else
        {
            mHits1.gameObject.SetActive(true);
            mHits2.gameObject.SetActive(true);
            mHits3.gameObject.SetActive(true);
        }
        // All three sprite names are set, even for sprites left hidden.
        mHits1.spriteName = "img_hitnumber_00" + num1.ToString();
        mHits2.spriteName = "img_hitnumber_00" + num2.ToString();
        mHits3.spriteName = "img_hitnumber_00" + num3.ToString();

        PlayTweenScale();
        PlayTweenAlpa();
    }

    /// <summary>
    /// This is the first half of the pulse, growing from 1 to 1.24. OnFinished then shrinks it from
    /// 1.24 back to 1, and OnFinished1 disables the tween.
    /// </summary>
    private void PlayTweenScale()
    {
        if (ts != null)
        {
            ts.enabled = true;
            ts.from = new Vector3(1,1,0);
            ts.to = new Vector3(1.24f,1.24f,0);           
            ts.onFinished = OnFinished;
            // Reset follows Play so that a repeated hit restarts the tween from its start value.
            ts.Play(true);
            ts.Reset();
        }
    }

    /// <summary>
    /// isReturn chooses whether the shrink-back half is chained after this tween or nothing runs on
    /// finish.
    /// </summary>
    private void PlayTweenScale(Vector3 form,Vector3 to, bool isReturn)
    {
        ts.enabled = true;
        ts.from = form;
        ts.to = to;
        if (isReturn)
        {
            ts.onFinished = OnFinished;
        }
        else
        {
            ts.onFinished =null;
        }
        ts.Play(true);
        ts.Reset();
    }


    private void OnFinished(UITweener tween)
    {
        ts.enabled = true;
        ts.from = new Vector3(1.24f, 1.24f, 0);
        ts.to = new Vector3(1, 1, 0);
        ts.onFinished = OnFinished1;
        ts.Play(true);
        ts.Reset();
    }

    private void OnFinished1(UITweener tween)
    {
        ts.enabled = false;
    }

    private void PlayTweenAlpa()
    {
        if (ta != null)
        {
            ta.enabled = true;
            ta.Play(true);
            ta.Reset();
        }
    }

    /// <summary>
    /// Uses a different sprite set, with mHits1 as tens and mHits2 as units. This is the reverse of
    /// the roles PlayAin gives them.
    /// </summary>
    public void SetHitsNum(int num)
    {
        int num1 = num / 10;
        int num2 = num % 10;
        mHits1.spriteName = "IMG_numbi_00" + num1.ToString();
        mHits2.spriteName = "IMG_numbi_00" + num2.ToString();
    }
}

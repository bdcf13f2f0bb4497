/*
 * Counts down a number of seconds and shows what is left as MM:SS on four digit sprites.
 * StartCountdown arms the counter, and Update then takes one second off each time more than a
 * second has built up, redrawing the digits.
 */
using UnityEngine;

public class BattleCountdown : MonoBehaviour {
    public UISprite mOne;
    public UISprite mTwo;
    public UISprite mThree;
    public UISprite mFour;
    private int mSceoonds;
    private float m_time;
    private bool mStart;
	void Start () {
        
	}
	
	void Update () {
        if (mStart)
        {
            m_time += Time.deltaTime;
            // The accumulator is reset to 0 rather than reduced, so any leftover fraction of a
            // second is dropped. Ticking stops at zero while mStart stays true.
            if (m_time > 1 && mSceoonds > 0)
            {
                mSceoonds --;
                SetCountdown(mSceoonds);
                m_time = 0;
            }
        }
	}

    /// <summary>
    /// Nothing is drawn here, so the sprites keep their old digits until the first tick about a
    /// second later.
    /// </summary>
    public void StartCountdown(int num)
    {
        mSceoonds = num;
        mStart = true;
    }

    private void SetCountdown(int num)
    {
        // For example, 125 seconds gives 2 minutes and 5 seconds, shown as 02:05.
        int min = num / 60;
        int seconds = num % 60;
        SetMin(min);
        SetSeconds(seconds);
    }

    private void SetMin(int min)
    {
        int num1 = min / 10;
        int num2 = min % 10;
        mOne.spriteName = "IMG_numbi_00" + num1.ToString();
        mTwo.spriteName = "IMG_numbi_00" + num2.ToString();
    }

    private void SetSeconds(int seconds)
    {
        int num1 = seconds / 10;
        int num2 = seconds % 10;
        mThree.spriteName = "IMG_numbi_00" + num1.ToString();
        mFour.spriteName = "IMG_numbi_00" + num2.ToString();
    }
}

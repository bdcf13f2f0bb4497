/*
 * Runs the ultimate-skill button. SetIcon shows or hides the button and sets its icon, and SetCD
 * drives the cooldown fill and the ready effect. Taps on the icon call the OnClickNirvana delegate
 * supplied by the owner.
 */
using UnityEngine;

public class BattleNirvana : MonoBehaviour {

    public delegate void HandlerClickNirvana();
    public HandlerClickNirvana OnClickNirvana;

    public UISprite mIcon;
    public UISprite mCD;
    public UISprite mEffect;

	void Start () 
    {
        UIEventListener.Get(mIcon.gameObject).onClick = OnClick;
        // Click and press-down are both routed to the handler, so each of them invokes
        // OnClickNirvana.
        UIEventListener.Get(mIcon.gameObject).onPress = OnClick;
	}
	
	void Update () 
    {
	
	}

    void OnDestroy()
    {
        mIcon = null;
        mCD = null;
        mEffect = null;
    }

    public void SetIcon(string icon,bool active)
    {
        this.gameObject.SetActive(active);
        mIcon.spriteName = icon;
    }

    public void SetCD(float value)
    {
        mCD.fillAmount = value;
        // This is an exact float comparison, so a fill of 0.99 still leaves the ready effect off.
        if (value == 1)
        {
            mEffect.gameObject.SetActive(true);
        }
        else
        {
            mEffect.gameObject.SetActive(false);
        }
    }

    private void OnClick(GameObject obj)
    {
        if (OnClickNirvana != null)
        {
            OnClickNirvana();
        }
    }
    private void OnClick(GameObject obj,bool press)
    {
        if (press && OnClickNirvana != null)
        {
            OnClickNirvana();
        }
    }
}

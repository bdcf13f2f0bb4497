/*
 * Turns clicks on the top and bottom sprites into one callback: OnClickCarry(true) for top, false
 * for bottom, and nothing while no handler is assigned.
 */
using UnityEngine;

public class BattleCarry : MonoBehaviour {
    public HandlerClickCarry OnClickCarry;

    public UISprite mFrame;
    public UISprite mBottom;
    public UISprite mTop;
    public UISprite mEffect;

    public delegate void HandlerClickCarry(bool operate);
	// Use this for initialization
	void Start () {
        // Listeners are hooked in Start, so they exist only after Start runs.
        UIEventListener.Get(mTop.gameObject).onClick = OnClickTop;
        UIEventListener.Get(mBottom.gameObject).onClick = OnClickBottom;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClickTop(GameObject obj)
    {
        if (OnClickCarry!=null)
        {
            OnClickCarry(true);
        }
    }

    void OnClickBottom(GameObject obj)
    {
        if (OnClickCarry != null)
        {
            OnClickCarry(false);
        }
    }
}

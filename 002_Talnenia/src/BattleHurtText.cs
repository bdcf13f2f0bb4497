/*
 * Spawns a floating status image (dodge, immune or absorb) at a screen position, using the player
 * or the monster version. Each image is a copy of textObj placed under uiRoot. Its TweenPosition
 * lifts it 100 units, and the finish callback destroys the copy.
 */
using UnityEngine;

public class BattleHurtText : MonoBehaviour {
    public GameObject textObj;
    public Transform uiRoot;

	void Start () {	
	}
	
	void Update () {
	}

    public void SetHurtText(HintTarget type,Vector3 pos,bool dodge,bool immune,bool absorption)
    {
        string hintName = string.Empty;
        // The flags are checked in the order dodge, immune, absorption and each match overwrites
        // the last. When several are set, absorption wins over immune, and immune wins over dodge.
        if (type == HintTarget.Player)
        {
            if (dodge)
            {
                hintName = "img_duoshan(wj)";
            }
            if (immune)
            {
                hintName = "img_mianyi(wj)";
            }
            if (absorption)
            {
                hintName = "img_xishou(wj)";
            }
        }
        else
        {
            if (dodge)
            {
                hintName = "img_duoshan(gw)";
            }
            if (immune)
            {
                hintName = "img_mianyi(gw)";
            }
            if (absorption)
            {
                hintName = "img_xishou(gw)";
            }
        }
        // With no flag set, nothing is spawned.
        if (!string.IsNullOrEmpty(hintName))
        {
            SetTextName(hintName, ScreenPointToNGUIWithoutAnchor(pos));
        } 
    }

    private Vector3 ScreenPointToNGUIWithoutAnchor(Vector3 screenPoint)
    {
        Vector3 worldpoint = Vector3.zero;
        // The result is a world position from the current UICamera, which SetTextName assigns to
        // transform.position.
        worldpoint = UICamera.currentCamera.ScreenToWorldPoint(screenPoint);
        return worldpoint;
    }

    private void SetTextName(string name , Vector3 pos)
    {
        GameObject go = Instantiate(textObj) as GameObject;
        // Parenting and world placement come first, because the tween's start and end are read
        // from localPosition afterwards.
        go.transform.parent = uiRoot;
        go.transform.position = pos;
        go.transform.localScale = textObj.transform.localScale;
        go.SetActive(true);
        UISprite tweenTargetSprite = go.GetComponent<UISprite>();
        tweenTargetSprite.spriteName = name;
        TweenPosition tpos = go.GetComponent<TweenPosition>();
        tpos.from = go.transform.localPosition;
        Vector3 p = go.transform.localPosition;
        tpos.to = new Vector3(p.x, p.y + 100, p.z);
        tpos.onFinished = OnFinished;
        tpos.Play(true);
    }

    private void OnFinished(UITweener tween)
    {
        // Destroys the tweened copy itself, so each spawned image removes itself once its rise
        // ends.
        Destroy(tween.gameObject);
    }
}

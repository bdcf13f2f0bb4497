/*
 * Flies a dropped item toward a target and plays a pick-up effect on arrival. AddTarget stores the
 * manager, target, effect and gold amount and starts loading the item model. Movement begins only
 * when ChestOK parents the loaded model and sets isStart. Update then closes in each frame until
 * within 0.5 units, or destroys the object if the target is gone.
 */
using Talnenia.Net;
using Zone = CommonAI.Zone;
using UnityEngine;

public class ItemEffect : MFMonoBehaviour
{
    private const float Speed = 15;
    private GameObject target;
    private FieldManager mgr;
    private Zone.LaunchEffect PickUpEffect;
    private bool isStart;
    private int Gold;

	// Use this for initialization
	private void Start ()
    {

    }
	
	// Update is called once per frame
	private void Update ()
	{
	    if (isStart)
	    {
	        if (target != null)
	        {
                float d = Vector3.Distance(gameObject.transform.position, target.transform.position);
	            if (d < 0.5)
	            {
	                if (mgr!= null && PickUpEffect != null)
	                {
                        mgr.PlayEffect(PickUpEffect, target);
	                }

	                BattlePool.Destroy(gameObject);
	            }
	            else
	            {
                    float move = Time.deltaTime * Speed;

	                // Moves Speed times deltaTime along the line, as a fraction of the distance: d
	                // 3 and deltaTime 0.02 give move 0.3 and percent 0.1. Capping at 1 stops the
	                // item at the target instead of passing it.
	                float percent = move/d;
	                if (percent > 1)
	                {
	                    percent = 1;
	                }

	                Vector3 dir = target.transform.position - gameObject.transform.position;
                    Vector3 pos = gameObject.transform.position + dir * percent;

	                gameObject.transform.position = pos;
	            }
	        }
            else
            {
                BattlePool.Destroy(gameObject);
            }
	    }
	}

    public void AddTarget(FieldManager r, GameObject tf,string effect,Zone.LaunchEffect up,int g)
    {
		Gold = g;
        if (r != null)
        {
            mgr = r;
            mgr.FieldRes.LoadGameObject(effect, ChestOK);
        }

        if (tf != null)
        {
            target = tf;
        }

        PickUpEffect = up;
    }

    private void ChestOK(Object o, BundleParameters p)
    {
        if (o != null && o is GameObject)
        {
            (o as GameObject).transform.parent = this.transform;
            (o as GameObject).transform.localPosition = Vector3.zero;
            (o as GameObject).transform.localScale = Vector3.one;

            isStart = true;
        }
    }

    public void ShowTipNum()
    {
        if (Gold > 0)
        {
			// Shows a random amount within ±10% of Gold, truncated to an int: Gold 100 gives about
			// 90 to 110.
			int num = (int)Random.Range(Gold * 0.9f,Gold*1.1f);

            HerosPrompt.Prompt(new Message(60300110, new string[] { ((int)ItemBase.CurrencyCode.COIN).ToString(), ((int)ItemBase.CurrencyCode.COIN).ToString(), num.ToString() }), null, null, false);
        }
    }
}

/*
 * Counts a timer down each frame while started, drains the sprite's fill in proportion to
 * mSwipTime, and hides the object once the timer drops below zero.
 */
using UnityEngine;

public class BattleSwiping : MonoBehaviour
{
	public UISprite mSwip;
	private int mSwipTime;

	private float time;
	private bool start = false;

	private void Start()
	{

	}

	private void Update()
	{
		if (start)
		{
			time -= Time.deltaTime;
			if (time < 0)
			{
				gameObject.SetActive(false);
				start = false;
			}

			mSwip.fillAmount = time / (float)mSwipTime;
		}
	}

	public void SetSwipTime(int value)
	{
		
	}

}

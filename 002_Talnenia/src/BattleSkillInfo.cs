/*
 * One skill slot: it shows its icon, a radial cooldown fill and a one- or two-digit countdown.
 * When SetCD reports that the cooldown has ended, it plays a scale animation and an effect
 * animation.
 */
using UnityEngine;

public class BattleSkillInfo : MonoBehaviour
{

	public UISprite icon;
	public UISprite up;
	public UISprite ef;
	public UISprite num1;
	public UISprite num2;

	//技能变大的动画
	public TweenScale ts;
	public TweenScale efTs;
	public TweenAlpha efTa;

	public int mIndex { get; set; }

	private void Start()
	{
		ts.enabled = false;
		efTs.enabled = false;
		efTa.enabled = false;
	}

	private void Update()
	{

	}

	private void OnDestory()
	{
		icon = null;
		up = null;
		ef = null;
		num1 = null;
		num2 = null;
		ts = null;
		efTs = null;
		efTa = null;
	}


	public void SetIcon(string iconName)
	{
		if (string.IsNullOrEmpty(iconName))
		{
			iconName = "Icon_ssskill_000";
		}
		icon.spriteName = iconName;
	}

	public void InitCDTime()
	{
		num1.gameObject.SetActive(false);
		num2.gameObject.SetActive(false);
		up.fillAmount = 0f;
	}

	///根据时间判别进度条 & 剩余cd时间
	public void SetCD(float time, float cd)
	{
		up.fillAmount = cd;
		// The remaining time is rounded up for display, so 2.3 shows 3. Only an exact 0 triggers
		// the ready animations; a negative time just hides the digits.
		if (time > 0)
		{
			Countdown((int)time + 1);
		}
		else
		{
			num1.gameObject.SetActive(false);
			num2.gameObject.SetActive(false);
		}
		//当冷却时间到了之后才开始出现动画
		if (time == 0)
		{
			//ICON缩放动画
			PlayerAnimation();
			//特效动画
			PlayEFAnimation();
		}
	}

	private void PlayerAnimation()
	{
		ts.enabled = true;
		ts.Play(true);
		// Reset after Play restarts the tween from its beginning, so a repeated call replays it.
		ts.Reset();
	}

	private void PlayEFAnimation()
	{
		efTa.enabled = true;
		efTa.Play(true);
		efTa.Reset();
		efTs.enabled = true;
		efTs.Play(true);
		efTs.Reset();
	}

	private void Countdown(int time)
	{
		// For example, 12 shows the digits 1 and 2; 7 shows only num2, centred; 10 shows 1 and 0;
		// 0 hides both.
		int ten = time / 10;
		int bit = time % 10;

		if (ten > 0)
		{
			num1.gameObject.SetActive(true);
			num2.gameObject.SetActive(true);
			num1.gameObject.transform.localPosition = new Vector3(-15, 0, 0);
			num2.gameObject.transform.localPosition = new Vector3(10, 0, 0);
		}
		else if (bit > 0)
		{
			num1.gameObject.SetActive(false);
			num2.gameObject.SetActive(true);
			num2.gameObject.transform.localPosition = new Vector3(0, 0, 0);
		}
		else
		{
			num1.gameObject.SetActive(false);
			num2.gameObject.SetActive(false);
		}

		num1.spriteName = ten.ToString();
		num2.spriteName = bit.ToString();
	}


}

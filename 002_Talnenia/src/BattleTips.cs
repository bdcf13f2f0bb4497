/*
 * Shows a floating tip: ShwoTips activates the label, sets its text and restarts the alpha and
 * scale tweens, while the position tween is only disabled. Start caches the components, so it must
 * run before ShwoTips is called.
 */
using UnityEngine;

public class BattleTips : MonoBehaviour
{
	public GameObject m_TipsLabel;

	//Alpha渐变
	private TweenAlpha m_Ta;
	private TweenPosition m_Tp;
	private TweenScale m_Ts;

	private UILabel m_Label;

	private void Start()
	{
		m_Ta = m_TipsLabel.GetComponent<TweenAlpha>();
		m_Ta.enabled = false;
		m_Tp = m_TipsLabel.GetComponent<TweenPosition>();
		m_Tp.enabled = false;
		m_Ts = m_TipsLabel.GetComponent<TweenScale>();
		m_Ts.enabled = false;
		m_Label = m_TipsLabel.GetComponent<UILabel>();

		m_TipsLabel.SetActive(false);
	}

	private void Update()
	{

	}
	public void ShwoTips(string str)
	{
		m_TipsLabel.SetActive(true);
		m_Label.text = str;
		PlayAnim();
	}

	private void PlayAnim()
	{
		m_Ta.enabled = true;
		m_Ta.Play(true);
		m_Ta.Reset();

		m_Ts.enabled = true;
		m_Ts.Play(true);
		m_Ts.Reset();
	}

}

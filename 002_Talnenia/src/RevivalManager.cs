/*
 * Runs the revive countdown. SetTimeNum shows a number and starts counting, Update lowers it once
 * per second of accumulated time and hides the panel after 1, and the button hides the panel at
 * once and requests a rebirth from the battle system.
 */
using UnityEngine;

public class RevivalManager : MonoBehaviour
{
	public GameObject m_RevivalBtn;
	public UILabel m_RevivalTime;

	private float time;
	private bool isStart;
	private int m_Num = 10;

	private void Start()
	{
		UIEventListener.Get(m_RevivalBtn).onClick = OnClickRevival;
	}

	private void Update()
	{
		if (isStart)
		{
			time += Time.deltaTime;
			if (time > 1)
			{
				if (m_Num > 1)
				{
					m_Num--;
					SetRevivalTime(m_Num);
					time = 0;
				}
				else
				{
					isStart = false;
					gameObject.SetActive(false);

				}
			}
		}
	}

	public void SetTimeNum(int num)
	{
		m_Num = num;
		SetRevivalTime(m_Num);
		isStart = true;
	}
	private void OnClickRevival(GameObject obj)
	{
		isStart = false;
		gameObject.SetActive(false);
		BattleSystem bat = GameSystem.GetGameSystem<BattleSystem>();
		bat.RequestBattleRebirth(true,false);
	}

	private void SetRevivalTime(int num)
	{
		m_RevivalTime.text = string.Format(TextConstant.GetValue(TextConstantName.REVIAL_TIME), num);
	}

}

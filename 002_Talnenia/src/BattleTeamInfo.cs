/*
 * Shows one roster row: a profession icon for 1 or any other value, name text coloured red for tag
 * 0 and blue otherwise, and an HP slider set directly from the given value.
 */
using UnityEngine;

public class BattleTeamInfo : MonoBehaviour
{
	public UISprite m_Work;
	public UILabel m_Info;
	public UISlider m_HP;

	public void SetWork(int work)
	{
		if (work == 1)
		{
			m_Work.spriteName = "img_zyicon_000";
		}
		else
		{
			m_Work.spriteName = "img_zyicon_001";
		}
	}

	public void SetHP(float value)
	{
		m_HP.sliderValue = value;
	}

	public void SetName(string name,int tag)
	{
		m_Info.text = name;
		if (tag == 0)
		{
			m_Info.color = Color.red;
		}
		else
		{
			m_Info.color = Color.blue;
		}
		
	}

}

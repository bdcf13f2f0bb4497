/*
 * Builds a team roster panel. Each SetRanksPanel call clones the hidden template row, files the
 * clone under red or blue by the unit's force, and lays out all rows again, while Update refreshes
 * every row's HP bar each frame. The arrow button toggles the panel with chained tweens, so the
 * panel resizing and the arrow movement happen one after the other.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleRanksInfo : MonoBehaviour
{
	enum RANKS_TYPE
	{
		SHOW_RANKS,
		HIDE_RANKS
	}

	public GameObject m_RanksTween;
	public UIButton m_ArrowBtn;
	public GameObject m_ArrowBtnBg;
	public GameObject m_Arrow;
	public UISprite m_Line;
	public UISprite m_RanksFrame;

	//Panel收起和打开的标志位
	private bool isPanel;
	//方向控制位
	private RANKS_TYPE m_type;
	//作为模板的预设
	public GameObject m_TeamInfo;
	//有多少个对象
	private int index;
	/// <summary>
	/// m_TeamInfoList and m_RanksInfo are appended together in SetRanksPanel, so the same index
	/// refers to the same unit; UpdateHP relies on this pairing.
	/// </summary>
	private List<BattleTeamInfo> m_TeamInfoList = new List<BattleTeamInfo>();

	private List<UnitCell> m_RanksInfo = new List<UnitCell>();
    private List<GameObject> m_Blue = new List<GameObject>();
    private List<GameObject> m_Red = new List<GameObject>();

	private void Start()
	{
		UIEventListener.Get(m_ArrowBtn.gameObject).onClick = OnClickArrow;
		m_TeamInfo.SetActive(false);
	}

	private void Update()
	{
		if (m_RanksInfo != null)
		{
			UpdateHP(m_RanksInfo);
		}
	}

	/// <summary>
	/// Hiding shrinks the panel first and, once that scale tween ends, slides the arrow to x -190.
	/// Showing slides the arrow to x 0 first and then grows the panel back. m_type tells the finish
	/// callbacks which chain is running.
	/// </summary>
	private void OnClickArrow(GameObject obj)
	{
		if (!isPanel)
		{
			isPanel = true;
			m_ArrowBtn.transform.localEulerAngles = new Vector3(0, 0, 0);
			m_type = RANKS_TYPE.HIDE_RANKS;
			RanksPanelScale(0.0f);
		}
		else
		{
			isPanel = false;
			m_ArrowBtn.transform.localEulerAngles = new Vector3(0, 180, 0);
			m_type = RANKS_TYPE.SHOW_RANKS;
			ArrowMove(0.0f);
		}
	}

	private void ArrowMove(float x)
	{
		TweenPosition tp = m_Arrow.GetComponent<TweenPosition>();
		tp.from = m_Arrow.transform.localPosition;
		tp.to = new Vector3(x, 0, 0);
		tp.Reset();
		tp.Play(true);
		tp.onFinished = OnMoveFinished;
	}

	private void OnMoveFinished(UITweener tween)
	{
		if (m_type == RANKS_TYPE.SHOW_RANKS)
		{
			RanksPanelScale(1.0f);
		}
	}

	private void RanksPanelScale(float y)
	{
		TweenScale ts = m_RanksTween.GetComponent<TweenScale>();
		ts.from = m_RanksTween.transform.localScale;
		ts.to = new Vector3(1, y, 1);
		ts.Reset();
		ts.Play(true);
		ts.onFinished = OnScaleFinished;
	}

	private void OnScaleFinished(UITweener tween)
	{
		if (m_type == RANKS_TYPE.HIDE_RANKS)
		{
			ArrowMove(-190f);
		}
	}

	public void SetRanksPanel(UnitCell cell)
	{
		m_RanksInfo.Add(cell);
		var ranks = cell.netData;
		GameObject go = Instantiate(m_TeamInfo) as GameObject;
		go.SetActive(true);
		go.transform.parent = m_TeamInfo.transform.parent;
		go.transform.localScale = new Vector3(1, 1, 1);
		BattleTeamInfo teamInfo = go.GetComponent<BattleTeamInfo>();
		teamInfo.SetName("LV." + ranks.UnitLvl + ranks.UnitName, ranks.UnitForce);
		teamInfo.SetWork(ranks.UnitProf);
		m_TeamInfoList.Add(teamInfo);

		// Force 0 goes to the blue list, and any other value goes to red.
		if (ranks.UnitForce == 0)
		{
			m_Blue.Add(go);
		}
		else
		{
			m_Red.Add(go);
		}

		index++;
		SetRanksPos();
	}

	//Ranks队伍实例化好后初始化 位置和集合信息
	public void SetRanksPos()
	{
		for (int i = 0; i < m_Red.Count; i++)
		{
			m_Red[i].transform.localPosition = new Vector3(50, -60 + i * -40, 0);
		}

		// For example, 2 red and 1 blue give red rows at y -60 and -100, temp -140, the divider at
		// -135, the blue row at -165 and a frame height of 50 + 145 = 195. When either side is
		// empty the divider hides, and with no red rows blue starts at -60.
		int temp = -60 - m_Red.Count * 40;
		int white = 0;
		int bianKuang = 0;

		if (m_Blue.Count < 1 || m_Red.Count < 1)
		{
			m_Line.gameObject.SetActive(false);
			white = -60;
			bianKuang = (m_Red.Count + m_Blue.Count) * 40;
		}
		else
		{
			m_Line.gameObject.SetActive(true);
			white = temp - 25;
			bianKuang = (m_Red.Count + m_Blue.Count) * 40 + 25;
		}

		m_Line.gameObject.transform.localPosition = new Vector3(115, -60 + m_Red.Count * -40 + 5, 0);
 
		for (int i = 0; i < m_Blue.Count; i++)
		{
			m_Blue[i].transform.localPosition = new Vector3(50, white - i * 40, 0);
		}

		m_RanksFrame.gameObject.transform.localScale = new Vector3(240, 50 + bianKuang, 1);
	}

	private void UpdateHP(List<UnitCell> list)
	{
		for (int i = 0; i < m_TeamInfoList.Count; i++)
		{
			m_TeamInfoList[i].SetHP(list[i].CurBlood / list[i].TotalBlood);
		}
	}
}

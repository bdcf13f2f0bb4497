/*
 * Acts as the battle HUD hub: battle code calls it to drive child widgets such as the joystick,
 * damage numbers, combo count, buffs, hurt text, blood bars and guide arrow. It also passes
 * presses from the HP-reply, nirvana, carry and skill widgets back to mInput. Button delegates are
 * hooked in ViewDidAppear, and in ViewWillDisappear or Clear they are removed and the widget
 * references are nulled. Blood bars are kept per unit id in a dictionary so later updates and
 * removals can find them.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattlePanelManager : BaseUI
{
	//////控制器
	public IInputHandler mInput;
	private FSBattle mFBS;

	//遥感管理器
	public BattleYaoGan m_YaoGan;

	////数字
	public BattleNumberManager m_NumberMgr;

	////HitsNum
	public BattleHitsNum m_HitsNum;

	//////Buff管理器
	public BattleBufferManager m_Buffer;

	////Tips
	public BattleTips m_Tips;

	////回血，涅槃
	public BattleHPReply m_HPReply;

	public BattleNirvana m_Nirvana;

	public BattleSkillGroup m_SkillGroup;

	public BattleCarry m_Carry;
	////伤害
	public BattleHurtText m_HurtText;

	////禁止回血
	public GameObject m_NotReply;

	//箭头
	public GameObject m_Arrow;

	static private Dictionary<string, int> fq;

	protected override void ViewDidAppear()
	{
		m_HPReply.OnClickHPReply = new BattleHPReply.HandlerClickHPReply(OnClickHPReply);
		m_Nirvana.OnClickNirvana = new BattleNirvana.HandlerClickNirvana(OnClickNirvana);
		m_Carry.OnClickCarry = new BattleCarry.HandlerClickCarry(OnClickCarry);
		m_SkillGroup.OnSkill = new BattleSkillGroup.HandlerOnClickSkill(OnClickSkill);
		// The panel is set to z 10 each time it appears.
		gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 10.0f);
	}

#region
	protected override void ViewWillDisappear()
	{
		// CloseSkillClick must run before the references are cleared, because it reaches
		// m_SkillGroup; run afterwards, its null check would skip stopping a held attack.
		CloseSkillClick();

		m_HPReply.OnClickHPReply = null;
		m_Nirvana.OnClickNirvana = null;
		m_Carry.OnClickCarry = null;
		m_SkillGroup.OnSkill = null;

		m_HPReply = null;
		m_Nirvana = null;
		m_Carry = null;
		m_SkillGroup = null;

		m_YaoGan = null;
		m_NumberMgr = null;
		m_HitsNum = null;
		m_Buffer = null;
		m_Tips = null;
		m_HurtText = null;
		
	}
#endregion

	/// <summary>
	/// Does the same teardown as ViewWillDisappear. Afterwards the null-checked methods do nothing,
	/// while InitSkill, ShowCarry and GetScreenPos need the widgets to be set again.
	/// </summary>
	public void Clear()
	{
		CloseSkillClick();

		m_HPReply.OnClickHPReply = null;
		m_Nirvana.OnClickNirvana = null;
		m_Carry.OnClickCarry = null;
		m_SkillGroup.OnSkill = null;

		m_HPReply = null;
		m_Nirvana = null;
		m_Carry = null;
		m_SkillGroup = null;

		m_YaoGan = null;
		m_NumberMgr = null;
		m_HitsNum = null;
		m_Buffer = null;
		m_Tips = null;
		m_HurtText = null;
	}

    public override uint GetID()
    {
        return 805371904u;
    }

	////技能高亮过后，点击屏幕其他操作将技能高亮去掉
	public void CloseSkillClick()
	{
		// Cancels the joystick state in mFBS and the held attack in the skill group; each part is
		// skipped when its reference is null.
		if (mFBS != null)
		{
			mFBS.ClearYaoGan();
		}

		if (m_SkillGroup != null)
		{
			m_SkillGroup.CloseSkillClick();
		}
	}

	public void ShowRocker(bool active)
	{
		if (m_YaoGan != null)
		{
			m_YaoGan.gameObject.SetActive(active);
		}
	}

	////摇杆位置
	public Vector2 GetYaoGanPos(Vector2 pos2D, int type)
	{
		if (m_YaoGan != null)
		{
			return m_YaoGan.GetYaoGanPos(pos2D, type);
		}

		return Vector2.zero;
	}

    public void ShowHintNum(Vector3 screenPos, float _num, bool isBaoJi,bool actor = false)
	{
		if (m_NumberMgr != null)
		{
			m_NumberMgr.ShowHintNum(HintType.ht_Num, screenPos, _num, isBaoJi, actor);
		}
	}

	public void showCombos(int combos)
	{		
		if (m_HitsNum != null)
		{
            m_HitsNum.PlayAin(combos);
		}
	}
  
	public void OnUnitBuff(int id, string icon, float time)
	{
		if (m_Buffer != null)
		{
			BufferInfo buff = new BufferInfo();
			buff.id = id;
			buff.icon = icon;
			// The duration is truncated, so 3.9 becomes 3.
			buff.lastTime = (int)time;
			m_Buffer.AddBuffer(buff);
		}
	}

	//////血条控制
	private Dictionary<int, Blood> unitsBlood = new Dictionary<int, Blood>();
	
	//////进入地图-增加血条
	public void OnAddBlood(GameObject root,int unitID, UnitCell actor)
	{
        if (m_NumberMgr != null)
		{
			Blood BS = m_NumberMgr.AddBlood(actor.unitType);
			BS.Init(actor);
			// Storing by unitID replaces any bar already held for that id.
			unitsBlood[unitID] = BS;
		}
	}

	//////攻击怪逃跑，销毁血条
	public void OnDelBlood(int unitID)
	{
		if (m_NumberMgr != null)
		{
			if (unitsBlood.ContainsKey(unitID) && unitsBlood[unitID] != null)
			{
				unitsBlood[unitID].Clear();
			}
			// Remove on an id that is not present does nothing, so deleting the same unit twice is
			// harmless.
			unitsBlood.Remove(unitID);
		}
	}

	//////血条变化数值显示
	public void OnUpdateBlood( float  curBlood, float  countBlood,int unitID)
	{
	    

		// Ids that were never added, or were already deleted, are ignored; this path does not
		// check m_NumberMgr.
		if (unitsBlood.ContainsKey(unitID))
		{
			Blood BS = unitsBlood[unitID];
			if (BS != null)
			{
                BS.setBlood(curBlood, countBlood);
			}
		}
	}

	//[技能处理]
	//回血技能
	private void OnClickHPReply()
	{
		if (mInput != null)
		{
			mInput.UseItem();
		}
	}

	//涅槃
	private void OnClickNirvana()
	{
		if (mInput != null)
		{
			mInput.DoSkill(5);
		}
	}

	//伤害技能
    public void InitSkill(int index,string icon,bool active)
	{
		// Index 5 goes to the nirvana button, which OnClickNirvana also fires as skill 5; every
		// other index goes to the skill group.
		if (index == 5)
		{
			m_Nirvana.SetIcon(icon, active);
		}
		else
		{
			m_SkillGroup.InitSkill(index, icon, active);
		}

	}

    //释放技能
	private void OnClickSkill(int index)
	{
		if (mInput != null)
		{
			mInput.DoSkill(index);
		}
	}

	//[背包捡取操作]
	////显示捡取按钮
	/// <summary>
	/// 显示不同的图片（包裹满2种）
	/// </summary>
	public void ShowCarry(bool top, bool bottom)
	{
		// The effect is switched off first and switched back on only when top is set; the frame
		// shows when either flag is set.
		m_Carry.mEffect.gameObject.SetActive(false);

		if (top || bottom)
		{
			m_Carry.mFrame.gameObject.SetActive(true);
			if (top)
				m_Carry.mEffect.gameObject.SetActive(true);
		}
		else if (!top && !bottom)
		{
			m_Carry.mFrame.gameObject.SetActive(false);
		}

		m_Carry.mTop.gameObject.SetActive(top);
		m_Carry.mBottom.gameObject.SetActive(bottom);
	}

  
	private void OnClickCarry(bool operate)
	{
		if (mInput != null)
		{
			mInput.PickItem(operate);
		}
	}

	//提供位置用来触发新手引导
	public Rect GetScreenPos(string name)
	{
		GameObject go = null;

		// Skill_1 to Skill_4 use skill slots 0 to 3, and Skill_5 uses the BG child of the nirvana
		// button; an unknown name leaves go null and returns an empty rect.
		switch (name)
		{
			case "Carry": go = m_Carry.gameObject; break;
			case "AddHp": go = m_HPReply.gameObject; break;
			case "Skill_0": go = m_SkillGroup.mAttack; break;
			case "Skill_1": go = m_SkillGroup.mSkillList[0].gameObject; break;
			case "Skill_2": go = m_SkillGroup.mSkillList[1].gameObject; break;
			case "Skill_3": go = m_SkillGroup.mSkillList[2].gameObject; break;
			case "Skill_4": go = m_SkillGroup.mSkillList[3].gameObject; break;
			case "Skill_5": go = m_Nirvana.transform.FindChild("BG").gameObject; break;
			case "RockerBG": go = m_YaoGan.mBg; break;
		}

		if (go == null)
		{
			return new Rect(0, 0, 0, 0);
		}

		Rect rect = WidgetToScreen(go.transform);
		return WidgetToScreen(go.transform);
	}

	// 伤害信息
	/// <summary>
	/// 伤害
	/// </summary>
	public void HurtText(HintTarget type, Vector3 pos, bool dodge, bool immune, bool absorption)
	{
		if (m_HurtText != null)
		{
			m_HurtText.SetHurtText(type, pos, dodge, immune, absorption);
		}
	}

	public void SetArrow(bool look,Vector3 actor ,Vector3 vip)
	{
		
		if(look)
		{
			paintJianTou(actor,vip);
		}
		else
		{
			m_Arrow.SetActive(false);
			
		}
	}

	//返回两个三维向量的水平夹角
	private float angle_360(Vector3 from_, Vector3 to_)
	{
		if (Vector3.Cross(from_, to_).z > 0)
		{
			return Vector3.Angle(from_, to_);
		}
		else
		{
			return 360 - Vector3.Angle(from_, to_);
		}

	}

	private Vector3 GetViewPos(Vector3 screenPoint)
	{
		Vector3 p = Vector3.zero;
		p = UICamera.currentCamera.ScreenToWorldPoint(screenPoint);
		return p;
	}

	public void paintJianTou(Vector3 actor,Vector3 vip)
	{
		m_Arrow.SetActive(true);
		m_Arrow.transform.localPosition = ScreenPointToNGUIInScreenWithoutAnchor(vip);
		m_Arrow.transform.localScale = new Vector3(30f, 30f, 1);
		Vector3 myV3 = vip - actor;
		// Gives the angle in degrees from actor to target, minus 180 when the target lies to the
		// right. For example, (1,1) gives 45 and then -135, while (-1,1) stays at -45. A zero x
		// with a nonzero y makes y/x infinite, which gives plus or minus 90.
		float angle = Mathf.Atan(myV3.y / myV3.x) * 180 / Mathf.PI;

		if (myV3.x > 0)
		{
			angle -= 180f;
		}

		m_Arrow.transform.localEulerAngles = new Vector3(0, 0, angle);
	}

	Vector3 ScreenPointToNGUIInScreenWithoutAnchor(Vector3 screenPoint)
	{
		// halfScreenWidth / 2 is a quarter of the width in integer math. On a 1280x720 screen, x
		// is offset by 320 and clamped to ±320, pulled inward by the arrow's local scale: a screen
		// x of 1000 gives 680, then 320 - 30 = 290 with a scale of 30.
		int halfScreenWidth = Screen.width / 2;
		int halfScreenHeight = Screen.height / 2;
		Vector3 pos = Vector3.zero;
		pos.x = screenPoint.x - halfScreenWidth / 2;
		pos.y = screenPoint.y - halfScreenHeight / 2;

		if (pos.x < -halfScreenWidth / 2)
		{
			pos.x = -halfScreenWidth / 2 + m_Arrow.transform.localScale.x;
		}

		if (pos.x > halfScreenWidth / 2)
		{
			pos.x = halfScreenWidth / 2 - m_Arrow.transform.localScale.x;
		}

		if (pos.y < -halfScreenHeight / 2)
		{
			pos.y = -halfScreenHeight / 2 + m_Arrow.transform.localScale.y;
		}

		if (pos.y > halfScreenHeight / 2)
		{
			pos.y = halfScreenHeight / 2 - m_Arrow.transform.localScale.y;
		}

		return pos;
	}

}

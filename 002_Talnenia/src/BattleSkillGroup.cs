/*
 * Drives the attack button and four skill slots, reporting every activation through the single
 * OnSkill delegate with an index, where 0 is the basic attack. Holding the attack button sets a
 * flag that makes Update fire index 0 every frame until release or CloseSkillClick. InitSkill
 * fills the slots and SetSkillCD pushes cooldowns, both matched by skill index.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleSkillGroup : MonoBehaviour
{
	public delegate void HandlerOnClickSkill(int index);

	public HandlerOnClickSkill OnSkill;
	public List<BattleSkillInfo> mSkillList = new List<BattleSkillInfo>();//四个技能的条
	public GameObject mAttack;
	public UISprite mAttackImg;

	private bool mIsPressed = false;
	private int mIndex;


	private void Start()
	{
		UIEventListener.Get(mAttack).onClick = OnClickAttack;
		UIEventListener.Get(mAttack).onPress = OnPressAttack;
		for (int i = 0; i < mSkillList.Count; i++)
		{
			UIEventListener.Get(mSkillList[i].gameObject).onClick = OnClickSkill;
			UIEventListener.Get(mSkillList[i].gameObject).onPress = OnPressSkill;
		}

		//根据角色选择技能
		SetAttack();
	}

	//释放
	//作用：将当前类的所有变量释放
	private void OnDestory()
	{
		mIsPressed = false;
		OnSkill = null;
		for (int i = 0; i < mSkillList.Count; i++)
		{
			mSkillList[i] = null;
		}
		mSkillList.Clear();
		mAttack = null;
		mAttackImg = null;
	}

	//在长按攻击按钮的时候 ↓
	private void Update()
	{
		if (mIsPressed)
		{
			if (OnSkill != null)
			{
				OnSkill(0);
			}
		}
	}

	//初始化技能
	public void InitSkill(int index,string icon,bool active)
	{
		if (index != 0)
		{
			// Indices 1 to 4 map to list positions 0 to 3, so index 3 sets mSkillList[2]; 0 and
			// out-of-range values change nothing. mIndex counts the calls, capped at the list
			// size.
			if (index > 0 && index < 5)
			{
				if (mIndex < mSkillList.Count)
				{
					mIndex++;
				}
				mSkillList[index - 1].gameObject.SetActive(active);
				mSkillList[index - 1].SetIcon(icon);
				mSkillList[index - 1].mIndex = index;
				mSkillList[index - 1].InitCDTime();
			}
		}
	}

	////同步技能累计时间
	public void SetSkillCD(int index ,float time,float cd)
	{
        for (int i = 0;i < mSkillList.Count;i++)
        {
            // Only the first slot whose stored index matches is updated; an unknown index is
            // ignored.
            if (mSkillList[i].mIndex == index)
            {
                mSkillList[i].SetCD(time, cd);
                return;
            }
        }
	}

	//清理技能
	public void ClearSkill()
	{
		for (int i = 0;i < mSkillList.Count ;i++ )
		{
			mSkillList[i].gameObject.SetActive(false);
		}
	}

	public void CloseSkillClick()
	{
		mIsPressed = false;
	}

	//职业技能选择
	private void SetAttack()
	{
		byte prof = GameData.Instance.m_Data_CharacterInfo.prof;

        // Profession 1 uses the sword sprite, and every other value uses the archer sprite.
        if (prof == 1)
        {
            mAttackImg.spriteName = "butten_attactsword";
        }
        else
        {
            mAttackImg.spriteName = "butten_attactarcher";
        }
       
		mAttack.SetActive(true);
	}

	//Button---OnClick/OnPress
	private void OnClickSkill(GameObject obj)
	{
		BattleSkillInfo skill = obj.GetComponent<BattleSkillInfo>();
		if (OnSkill != null)
		{
			OnSkill(skill.mIndex);
		}
	}

	private void OnPressSkill(GameObject go, bool isPressed)
	{
		BattleSkillInfo skill = go.GetComponent<BattleSkillInfo>();
		// Skill slots fire on press-down only; release does nothing here.
		if (isPressed)
		{
			if (OnSkill != null)
			{
				OnSkill(skill.mIndex);
			}
		}
	}

	private void OnPressAttack(GameObject go, bool isPressed)
	{
		mIsPressed = isPressed;
	}

	private void OnClickAttack(GameObject obj)
	{
		if (OnSkill != null)
		{
			OnSkill(0);
		}
	}
}

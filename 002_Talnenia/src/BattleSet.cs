/*
 * Battle options panel: clicking any of the three checkboxes copies its checked state into the
 * matching public flag. Start moves the panel to z -101 and hooks up the click handlers.
 */
using UnityEngine;

public class BattleSet : BaseUI
{
	public UICheckbox m_PursuitMonster;
	public UICheckbox m_AutoAttack;
	public UICheckbox m_AutoSkill;

	public UIImageButton m_OK;

	public bool isPursuit;
	public bool isAttack;
	public bool isSkill;

	private void Start()
	{
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -101.0f);

		UIEventListener.Get(m_PursuitMonster.gameObject).onClick = OnPursuitMonster;
		UIEventListener.Get(m_AutoAttack.gameObject).onClick = OnAutoAttack;
		UIEventListener.Get(m_AutoSkill.gameObject).onClick = OnAutoSkill;
		UIEventListener.Get(m_OK.gameObject).onClick = OnOK;
	}

	private void Update()
	{

	}

	private void OnPursuitMonster(GameObject obj)
	{
		// Reads the checkbox on the clicked object itself, so the flag follows whatever state the
		// checkbox holds when this handler runs.
		isPursuit = obj.GetComponent<UICheckbox>().isChecked;
	}

	private void OnAutoAttack(GameObject obj)
	{
		isAttack = obj.GetComponent<UICheckbox>().isChecked;
	}

	private void OnAutoSkill(GameObject obj)
	{
		isSkill = obj.GetComponent<UICheckbox>().isChecked;
	}

	private void OnOK(GameObject obj)
	{
       
	}

}

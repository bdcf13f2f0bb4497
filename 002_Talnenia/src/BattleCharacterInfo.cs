/*
 * Drives the battle character panel. On start it shows the head portrait that matches the
 * profession in the stored character info. It also wires the auto and manual buttons so that each
 * one hides itself, shows the other, toggles the joystick object and tells BattleAPI whether auto
 * fight is on. Callers push HP and MP as current and maximum values.
 */
using UnityEngine;
using Talnenia.Net;

public class BattleCharacterInfo : MonoBehaviour
{
    public UISprite m_ZSHead;
    public UISprite m_SSHead;
    public UISprite m_HP;
    public UISprite m_MP;
    public UILabel m_HPNum;
    public UILabel m_MPNum;
    public GameObject m_Manually;
    public GameObject m_Auto;
    public GameObject m_Rocker;

    void Start()
    {
        // The manual button starts hidden, so only the auto button is offered at first. From then
        // on the two buttons alternate.
        m_Manually.SetActive(false);
        UIEventListener.Get(m_Auto).onClick = OnClickAutoFight;
        UIEventListener.Get(m_Manually).onClick = OnClickCloseAuto;
        CharacterInitInfoNotify info = GameData.Instance.m_Data_CharacterInfo;
        m_Auto.SetActive(true);
        SetHead(info.prof);
    }

    void Update()
    {

    }

    public void SetHead(int job)
    {
        // Profession 1 shows m_ZSHead and any other value shows m_SSHead. Neither head is hidden
        // here.
        if (job == 1)
        {
            m_ZSHead.gameObject.SetActive(true);
        }
        else
        {
            m_SSHead.gameObject.SetActive(true);
        }

    }
    public void SetName(string name)
    {

    }
    public void SetGrade(int grade)
    {

    }
    public void SetHP(float hp, float maxhp)
    {
        m_HPNum.text = hp + "/" + maxhp;
        // The fill is a plain ratio, so 30 of 120 gives 0.25 and the text "30/120". A maxhp of 0
        // makes the float division non-finite.
        m_HP.fillAmount = hp / maxhp;
    }
    public void SetMP(float mp, float maxmp)
    {
        m_MPNum.text = mp + "/" + maxmp;
        m_MP.fillAmount = mp / maxmp;
    }

    // 自动战斗
    private void OnClickAutoFight(GameObject obj)
    {
        obj.SetActive(false);
        m_Rocker.SetActive(false);
        m_Manually.SetActive(true);
        // Entering auto hides the joystick and passes true as the first argument. OnClickCloseAuto
        // undoes each of these steps and passes false.
        BattleAPI.BattleAuto(true, false);
    }
    // 手动战斗
    private void OnClickCloseAuto(GameObject obj)
    {
        obj.SetActive(false);
        m_Rocker.SetActive(true);
        m_Auto.SetActive(true);
        BattleAPI.BattleAuto(false, false);
    }
    public void CloseMiniMap()
    {

    }
}

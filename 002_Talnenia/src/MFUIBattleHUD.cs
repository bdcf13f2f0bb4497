/*
 * Implements the battle handler interface by forwarding battle events to two UI layers: an MFUI
 * HUD panel fetched from MFUIMgr in the constructor, and an NGUI BattlePanelManager attached only
 * when UIInit runs. Most callbacks check that their target, and often its sub-widget, is present
 * and otherwise do nothing. As a result, events that arrive before UIInit, after UnInit or after
 * BattleResult are dropped silently. UnInit clears and releases the NGUI panel, while BattleResult
 * releases only the MFUI panel. The scene-load and actor-load hooks share a cached Flowers
 * component, and the disconnect path tears down both panels and logs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonUI;
using CommonUI.UI;
using CommonUI.Node;
using static BattleAchieve;

public class MFUIBattleHUD : IBattleHandler
{
    /// <summary>
    /// MFUI panel, set in the constructor and cleared by BattleResult, after which every call
    /// guarded by it becomes a no-op.
    /// </summary>
    MFUIBattleHUDPanel mHUDPanel;
    /// <summary>
    /// Input handler given to both layers: to the MFUI panel at construction and to the NGUI panel
    /// in UIInit.
    /// </summary>
    private IInputHandler mInput;
    /// <summary>
    /// NGUI panel, which stays null until UIInit finds it open, so callbacks routed to it do
    /// nothing before then.
    /// </summary>
    BattlePanelManager m_HUD = null;
    public MFUIBattleHUD(IInputHandler input)
    {
        mInput = input;
        if (mHUDPanel == null)
        {
            // Fetches the HUD panel by id and switches it into battle mode with the same input
            // handler.
            mHUDPanel = (MFUIBattleHUDPanel)MFUIMgr.GetMFUI(537395199u);
            mHUDPanel.EnterBattleType(input);
        }
    }

    public void UIInit()
    {
        // If the panel is not open yet, m_HUD stays null and UIInit has to be called again later
        // to attach it.
        if (NGUIApi.GetUIPanel(805371904u) != null)
        {
            m_HUD = NGUIApi.GetUIPanel(805371904u) as BattlePanelManager;
            m_HUD.mInput = mInput;
        }
    }

    public void UnInit()
    {
        if (m_HUD != null)
        {
            // Clear runs before the reference is dropped, so the panel releases its state, and a
            // second UnInit does nothing.
            m_HUD.Clear();
            m_HUD = null;
        }
    }

    public void BattleResult()
    {
        if (mHUDPanel != null)
        {
            // Only the reference is dropped here; the panel itself is closed by id in
            // HandleDisconnectdCallBack.
            mHUDPanel = null;
        }
    }

    public void IsActive(bool active)
    {
        if (m_HUD != null)
        {
            m_HUD.gameObject.SetActive(active);
        }
    }

    public void IsMFUIActive(bool active)
    {
        if (mHUDPanel != null)
        {
            mHUDPanel.IsActive(active);
        }
    }

    public Rect GetNGUIScreenPos(string name)
    {
        if (m_HUD != null)
        {
            return m_HUD.GetScreenPos(name);
        }
        // Fallback when the NGUI panel is absent: a rectangle at the origin with width 500 and
        // height 0.
        return new Rect(0, 0, 500, 0);
    }

    /// <summary>
    /// Cached by OnSceneLoad and read by OnActorLoad, so the scene must load before the actor for
    /// the player to be attached.
    /// </summary>
    Flowers flowers;
    public void OnSceneLoad(GameObject obj)
    {        
        // Looks up the wuya child by path under the loaded scene root, e.g. a root named "Map1"
        // gives "Map1/wuya".
        GameObject flo = GameObject.Find(obj.name + "/wuya");
        if (flo != null)
        {
            flowers = flo.GetComponent<Flowers>();
        }
    }

    public void OnActorLoad(GameObject root, string name, UnitCell actor)
    {
        // Ignored until OnSceneLoad has found a Flowers component.
        if (root != null && flowers != null)
        {
            flowers.setPlayer(root);
        }
    }

    public void OnUnitLoad(GameObject root, int unitID, UnitCell actor)
    {
        if (m_HUD != null)
        {
            // Unit load and unload add and remove that unit's health bar on the NGUI panel, keyed
            // by unitID.
            m_HUD.OnAddBlood(root, unitID, actor);
        }
    }

    public void OnUnitUnload(int unitID)
    {
        if (m_HUD != null)
        {
            m_HUD.OnDelBlood(unitID);
        }
    }

    public void OnUnitDead(int unitID)
    {
        // Only matrix battles report deaths to the battle system; other battle types ignore the
        // event.
        if (BattleAPI.Type == BattleType.TYPE_MATRIX)
        {
            GameSystem.GetGameSystem<BattleSystem>().RequestBattleMonsterDead(unitID);
        }
    }

    public void OnAddSkill(ActorSkill actorSkill)
    {
    }
    
    public void OnAddSkill(int index, string icon, bool show)
    {
        if (m_HUD != null)
        {
            m_HUD.InitSkill(index, icon, show);
        }
    }

    public void OnSkillCD(int index, float time, float pct)
    {
        // Cooldown and clear calls also require the skill group to exist on the NGUI panel.
        if (m_HUD != null && m_HUD.m_SkillGroup != null)
        {
            m_HUD.m_SkillGroup.SetSkillCD(index, time, pct);
        }
    }
    public void OnClearSkill()
    {
        if (m_HUD != null && m_HUD.m_SkillGroup != null)
        {
            m_HUD.m_SkillGroup.ClearSkill();
            // The nirvana button is hidden together with the skill slots when it exists.
            if (m_HUD.m_Nirvana != null)
            {
                m_HUD.m_Nirvana.gameObject.SetActive(false);
            }
        }
    }

    public void ClearSkillClick()
    {
        if (m_HUD != null)
        {
            m_HUD.CloseSkillClick();
        }
    }

    public void OnInitItem(string icon, int num)
    {
        if (m_HUD != null && m_HUD.m_HPReply != null && m_HUD.m_NotReply != null)
        {
            m_HUD.m_HPReply.Init(icon, num);
            // The greyed-out sprite reuses the icon name with a _hui suffix, e.g. icon "a" becomes
            // "a_hui".
            UISprite spr = m_HUD.m_NotReply.GetComponent<UISprite>();
            spr.spriteName = icon + "_hui";
            // Only one of the usable button and the greyed placeholder is shown: a positive count
            // shows the button, and zero or a negative count shows the placeholder.
            if (num > 0)
            {
                m_HUD.m_HPReply.gameObject.SetActive(true);
                m_HUD.m_NotReply.SetActive(false);
            }
            else
            {
                m_HUD.m_HPReply.gameObject.SetActive(false);
                m_HUD.m_NotReply.SetActive(true);
            }
        }
    }

    public void OnUseItem(int count)
    {
        if (m_HUD != null && m_HUD.m_HPReply != null && m_HUD.m_NotReply != null)
        {
            // Same switch as OnInitItem, but the count is written to the button only when it is
            // positive.
            if (count > 0)
            {
                m_HUD.m_HPReply.gameObject.SetActive(true);
                m_HUD.m_HPReply.SetNum(count);
                m_HUD.m_NotReply.SetActive(false);
            }
            else
            {
                m_HUD.m_HPReply.gameObject.SetActive(false);
                m_HUD.m_NotReply.SetActive(true);
            }
        }
    }

    public void OnItemCD(float cd)
    {
        if (m_HUD != null && m_HUD.m_HPReply != null)
        {
            m_HUD.m_HPReply.SetCD(cd);
        }
    }

    public void OnInitNirvana(string icon)
    {
        if (m_HUD != null && m_HUD.m_Nirvana != null)
        {
            m_HUD.m_Nirvana.SetIcon(icon, true);
        }
    }

    public void OnActorMP(float mp)
    {
        if (m_HUD != null && m_HUD.m_Nirvana != null)
        {
            m_HUD.m_Nirvana.SetCD(mp);
        }
    }

    public void ShowAuto(bool auto)
    {
        if (mHUDPanel != null)
        {
            mHUDPanel.OnClickAutoBattle();
        }
    }

    public void ShowRocker(bool active)
    {
        if (m_HUD != null)
        {
            m_HUD.ShowRocker(active);
        }
    }

    public Vector2 GetYaoGanPos(Vector2 pos2D, int type)
    {
        if (m_HUD != null)
        {
            // Returns Vector2.zero when the NGUI panel is absent.
            return m_HUD.GetYaoGanPos(pos2D, type);
        }
        return Vector2.zero;
    }

    public void OnHurt(Vector3 screenPos, CommonAI.Zone.UnitHitEvent hit)
    {
        if (m_HUD != null)
        {
            // The final true marks this as the player-hit path; OnUnitHurt passes false for the
            // same display.
            m_HUD.ShowHintNum(screenPos, hit.hp, hit.isCritical, true);
        }
    }

    public void OnUnitHurt(Vector3 screenPos, CommonAI.Zone.UnitHitEvent hit)
    {
        if (m_HUD != null)
        {
            m_HUD.ShowHintNum(screenPos, hit.hp, hit.isCritical, false);
        }
    }

    public void OnUnitHurtText(Vector3 screenPos, int text, bool Player = false)
    {
        if (m_HUD != null)
        {
            // Text codes 2, 3 and 4 set avoid, miss and block, and any other code sets none.
            // HurtText takes block before miss.
            HintTarget ht = (Player == true ? HintTarget.Player : HintTarget.Monster);
            bool isAvoid = text == 2;
            bool isMiss = text == 3;
            bool isBlock = text == 4;
            m_HUD.HurtText(ht, screenPos, isAvoid, isBlock, isMiss);
        }
    }

    public void showCombos(int combos)
    {
        if (m_HUD != null)
        {
            m_HUD.showCombos(combos);
        }
    }

    public void OnUnitBuff(int id, string icon, float time)
    {
        if (mHUDPanel != null)
        {
            mHUDPanel.AddBuffer(id, icon, time);
        }
    }

    public void OnUnitHP(float curBlood, float countBlood, int unitID)
    {
        if (m_HUD != null)
        {
            m_HUD.OnUpdateBlood(curBlood, countBlood, unitID);
        }
    }

    public void OnHP(float curBlood, float countBlood)
    {
        // Health goes to both layers: first the MFUI bar, then the NGUI potion warning effect.
        if (mHUDPanel != null)
        {
            mHUDPanel.SetHP(curBlood, countBlood);
        }
        if (m_HUD != null && m_HUD.m_HPReply != null)
        {
            // The warning shows below half health, e.g. 40 of 100 gives 0.4 and shows it, while 60
            // of 100 hides it. A zero total with positive current health divides to infinity,
            // which hides it.
            if (curBlood / countBlood < 0.5)
            {
                m_HUD.m_HPReply.ShowEffect();
            }
            else
            {
                m_HUD.m_HPReply.mEffect.gameObject.SetActive(false);
            }
        }
    }

    public void OnBossHPNum(int num)
    {
        if (mHUDPanel != null && mHUDPanel.mBattleCT != null)
        {
            mHUDPanel.mBattleCT.InitGaugeList(num);
        }
    }

    public void OnBossHP(float curBlood, float countBlood, float lastBlood, string name)
    {
        if (mHUDPanel != null && mHUDPanel.mBattleCT != null)
        {
            // lastBlood is passed before countBlood, which is the reverse of this method's
            // parameter order.
            mHUDPanel.mBattleCT.SetBossHP(curBlood, lastBlood, countBlood, name);
        }
    }

    public void OnAddTeam(UnitCell uc)
    {
        // Team, score and minimap calls return early unless both the panel and the relevant
        // sub-widget exist.
        if (mHUDPanel == null || mHUDPanel.mBattleLT == null) return;
        mHUDPanel.mBattleLT.AddTeam(uc);
    }

    public void OnRedHP(float curHp, float totalHp)
    {
        if (mHUDPanel == null || mHUDPanel.mBattleCT == null) return;
        mHUDPanel.mBattleCT.SetRedHP(curHp, totalHp);
    }

    public void OnBlueHP(float curHp, float totalHp)
    {
        if (mHUDPanel == null || mHUDPanel.mBattleCT == null) return;
        mHUDPanel.mBattleCT.SetBlueHP(curHp, totalHp);
    }

    public void OnRedMurderNum(int num)
    {
        if (mHUDPanel == null || mHUDPanel.mBattleCT == null) return;
        mHUDPanel.mBattleCT.SetRedMurderNum(num);
    }

    public void OnBlueMurderNum(int num)
    {
        if (mHUDPanel == null || mHUDPanel.mBattleCT == null) return;
        mHUDPanel.mBattleCT.SetBlueMurderNum(num);
    }

    /// <summary>
    /// Energy and direction events are accepted and have no effect.
    /// </summary>
    public void OnEnergyNum(int num)
    { 
    }

    public void OnPointDirection(float num1, float num2, float num3)
    { 
    }

    public void InitMiniMap(string mapName, float mapW, float mapH, float mapM, float mapN)
    {
        if (mHUDPanel == null || mHUDPanel.mBattleRT == null) return;
        mHUDPanel.mBattleRT.InitMiniMap(mapName, mapW, mapH, mapM, mapN);
    }

    public void OnAddMiniMapData(UnitCell uc)
    {
        if (mHUDPanel == null || mHUDPanel.mBattleRT == null) return;
        mHUDPanel.mBattleRT.AddMiniMapData(uc);
    }

    public void OnRemoveMiniMapData(int id)
    {
        if (mHUDPanel == null || mHUDPanel.mBattleRT == null) return;
        mHUDPanel.mBattleRT.RemoveMiniMapData(id);
    }

    public void OnMapCommand(int type, float x, float y)
    {
        if (mHUDPanel == null || mHUDPanel.mBattleRT == null) return;
        mHUDPanel.mBattleRT.SetOnClickMapTag(type, x, y, false);
    }

    public void ResponseZhanJi(List<ZhanJiPlayer> responce)
    {
        if (mHUDPanel != null)
        {
            mHUDPanel.ShowRecord(responce);
        }
    }

    public void ShowEudemonsAbyssInfo(string levelName, string time, string wave)
    {
        if (mHUDPanel != null && mHUDPanel.mBattleLC != null)
        {
            mHUDPanel.mBattleLC.ShowEudemonsAbyssInfo(levelName, time, wave);
        }
    }

    public void OnWaveNum(int num)
    {
        if (mHUDPanel == null) return;
        mHUDPanel.mBattleLC.SetWaveNum(num);
    }

    public void OnEnemyNum(int num)
    {
        if (mHUDPanel == null) return;
        mHUDPanel.mBattleLC.SetEnemyNum(num);
    }

    public void OnCharactersDeath(int curNum, int totalNum, int itemId, int itemNum, int time)
    {
        if (mHUDPanel != null)
        {
            mHUDPanel.ShowRelivePanel(curNum, totalNum, itemId, itemNum, time);
        }
    }

    public void OnReliveSuccess(bool success)
    {
        if (mHUDPanel != null)
        {
            mHUDPanel.ReliveSuccess(success);
        }
    }

    public void LastTime(int time)
    {
        if (mHUDPanel == null) return;
        mHUDPanel.SetLastTime(time);
    }

    public void OnCountdown(int index)
    {
        if (mHUDPanel == null) return;
        mHUDPanel.Countdown(index);
    }

    public void OnPVPTips(string str)
    {
        if (mHUDPanel == null) return;
        mHUDPanel.ShowTips(str);
    }

    public void OnCommonTip(string s)
    {
        if (mHUDPanel == null) return;
        mHUDPanel.ShowCommonTip(s);
    }

    public void OnTaskString(string s, int index)
    {
        if (mHUDPanel == null) return;
        mHUDPanel.mBattleLC.SetTaskText(s, index);
    }

    public void OnBBattleTalk(string playerId, string talk)
    {
        if (mHUDPanel != null)
        {
            mHUDPanel.mBattleLT.AddTeamChat(playerId, talk);
        }
    }

    public void OnBattleChat(int type, string name, string content)
    {
        if (mHUDPanel != null && mHUDPanel.mBattleCB != null)
        {
            mHUDPanel.mBattleCB.UpdateChatInfo(type, name, content);
        }
    }

    public void BubbleStart(int id, Vector3 pos, string talk, bool isQipao)
    {
        if (mHUDPanel != null)
        {
            // Only the x and y of the position are forwarded, and z is dropped.
            mHUDPanel.AddDialogInfo(id, pos.x, pos.y, talk, isQipao);
        }
    }

    public void BubbleUpdate(int id, Vector3 pos)
    {
        if (mHUDPanel != null)
        {
            mHUDPanel.UpateDialogPos(id, pos.x, pos.y);
        }
    }

    public void BubbleEnd(int id)
    {
        if (mHUDPanel != null)
        {
            mHUDPanel.DeleteDialogInfo(id);
        }
    }

    public void InitAuto(int lv, string tip)
    {
    }

    public void BattleTip(int id, BattleTipShow.TipType type, string s, bool close = false)
    {
        if (mHUDPanel != null)
        {
            mHUDPanel.SetMsgInfo(id, type, s, close);
        }
    }

    public void LookAtVip(bool look, Vector3 actor, Vector3 vip)
    {
    }

    public void OnPvPError(bool start)
    {
        // When the error arrives before the battle has started, BattleStart runs first; the alert
        // is shown in both cases.
        if (start == false)
        {
            GameSystem.GetGameSystem<BattleSystem>().BattleStart();
        }
        NGUIApi.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.BATTLE_CLOSE), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), HandleDisconnectdCallBack);
    }

    /// <summary>
    /// On confirmation, ends the battle, closes the NGUI and MFUI panels by the ids used to open
    /// them, and then logs out.
    /// </summary>
    private void HandleDisconnectdCallBack(UIAlertViewNew sender)
    {
        BattleAPI.BattleResult();
        NGUIApi.CloseUIPanel(805371904u);
        MFUIMgr.CloseUIPanel(537395199u);
        GameLogic.Instance.LogoutGame();
    }

    public void OnYuRenDead(int id, int count)
    {
        if (mHUDPanel != null)
        {
            mHUDPanel.mBattleLC.SetMurlocsNum(id, count);
        }
    }

    public void ShowPick(bool show)
    {
    }

    public void ShowPickTime(float p)
    {
        // Only positive times reach the panel; zero or negative values are ignored.
        if (mHUDPanel != null && p > 0)
        {
            mHUDPanel.SetEquipTime(p);
        }
    }

    public void ShowAutoType(bool show)
    {
        if (mHUDPanel != null)
        {
            mHUDPanel.OpenAutoBattle(show);
        }
    }

    public void ShowGuardNext(int next, int time)
    {
        if (mHUDPanel != null)
        {
            mHUDPanel.mBattleLC.SetNextNumAndTime(next, time);
        }
    }

    public void ShowGuardVip(float pct)
    {
        if (mHUDPanel != null)
        {
            mHUDPanel.mBattleCT.SetBaseHp(pct);
        }
    }

    public void ShowZaiju(bool shang, bool isin)
    {
        if (m_HUD != null)
        {
            m_HUD.ShowCarry(shang, isin);
        }
    }

    public UICompment GetMFUI(string name)
    {
        if (mHUDPanel != null)
        {
            return mHUDPanel.BattleHUDGetUI(name);
        }
        // Returns null once BattleResult has released the panel.
        return null;
    }
}

/*
 * Interfaces only, with no implementations: each declares the calls one part of the game makes
 * into another, covering battle UI and control, touch and keyboard input, region cells and events,
 * story camera work, SDK results, network sessions, scene transitions and tasks. Several members
 * declare optional parameters; when a call goes through the interface, C# uses the defaults
 * declared here, whatever default the implementing class declares. Unity types such as Vector2,
 * Vector3, Rect, GameObject and KeyCode appear in the signatures, and List<T> carries lists of
 * skills, strings and tasks.
 */
using System.Collections.Generic;
using UnityEngine;

public interface BSS_Mgr
{
    void InitUI(MFUIBattleSelectPanel ui);
    void InitData();
}

public interface ChangeListener
{
    /// <summary>
    /// status is a byte, so it can only carry 0 to 255.
    /// </summary>
    void ChangeButtonTip(int actId, byte status);
}

public interface IBattleConn
{
    void client_Connected();
    void client_Disconnectd();
}

public interface IBattleControl
{
    void BattleStrart();
    void BattlePause(bool pause);
    void BattleStop();
    void BattleResult();
    /// <summary>
    /// story defaults to false, so callers through this interface that omit it get false.
    /// </summary>
    void BattleAuto(bool auto, bool story = false);
    /// <summary>
    /// show defaults to true when omitted.
    /// </summary>
    void AddSkill(int skillId, int index, bool show = true);
    void DoStorySkill(int index);
    void ShowHud(bool show);
    void ShowTip(string tip);
    void BattleLeave();
}

/// <summary>
/// The largest callback set: the battle code reports HP, skills, hits, bubbles, units, items,
/// minimap data and PvP counters through it.
/// </summary>
public interface IBattleHandler
{
    void UIInit();
    void IsActive(bool active);
    void ShowRocker(bool active);
    void ShowAuto(bool auto);
    void IsMFUIActive(bool active);
    Vector2 GetYaoGanPos(Vector2 pos2D, int type);
    Rect GetNGUIScreenPos(string name);
    void OnActorLoad(GameObject root, string name, UnitCell actor);
    void OnSceneLoad(GameObject obj);
    void OnHP(float curBlood, float countBlood);
    void OnBossHPNum(int num);
    void OnBossHP(float curBlood, float countBlood, float lastBlood, string name);
    void OnAddSkill(ActorSkill actorSkill);
    /// <summary>
    /// Second OnAddSkill overload: takes a slot index, icon name and visibility instead of an
    /// ActorSkill object.
    /// </summary>
    void OnAddSkill(int index, string icon, bool show);
    void OnSkillCD(int index, float time, float pct);
    void OnClearSkill();
    void OnHurt(Vector3 screenPos, CommonAI.Zone.UnitHitEvent hit);
    void showCombos(int combos);
    void LastTime(int time);
    void BattleResult();
    /// <summary>
    /// BubbleStart, BubbleUpdate and BubbleEnd share the int id, so an update or end call refers to
    /// the bubble started with the same id.
    /// </summary>
    void BubbleStart(int id, Vector3 pos, string talk, bool isQipao);
    void BubbleUpdate(int id, Vector3 pos);
    void BubbleEnd(int id);
    void InitAuto(int lv, string tip);
    /// <summary>
    /// close defaults to false when omitted.
    /// </summary>
    void BattleTip(int id, BattleTipShow.TipType type, string s, bool close = false);
    void LookAtVip(bool look, Vector3 actor, Vector3 vip);
    void OnUnitHP(float curBlood, float countBlood, int unitID);
    void OnUnitHurt(Vector3 screenPos, CommonAI.Zone.UnitHitEvent hit);
    /// <summary>
    /// Player defaults to false when omitted.
    /// </summary>
    void OnUnitHurtText(Vector3 screenPos, int text, bool Player = false);
    void OnUnitLoad(GameObject root, int unitID, UnitCell actor);
    void OnUnitDead(int unitID);
    void OnUnitUnload(int unitID);
    void OnUnitBuff(int id, string icon, float time);
    void OnInitItem(string icon, int count);
    void OnUseItem(int count);
    void OnItemCD(float cd);
    void OnInitNirvana(string icon);
    void OnActorMP(float mp);
    void OnPvPError(bool start);
    void OnAddTeam(UnitCell uc);
    void OnRedHP(float curHp, float totalHp);
    void OnBlueHP(float curHp, float totalHp);
    void OnRedMurderNum(int num);
    void OnBlueMurderNum(int num);
    void OnEnergyNum(int num);
    void InitMiniMap(string mapName, float mapW, float mapH, float mapM, float mapN);
    void OnAddMiniMapData(UnitCell uc);
    void OnRemoveMiniMapData(int id);
    void OnPointDirection(float num1, float num2, float num3);
    void OnPVPTips(string str);
    void OnCountdown(int index);
    void ClearSkillClick();
    void OnBBattleTalk(string playerId, string talk);
    void OnCommonTip(string s);
    void OnTaskString(string s, int index);
    void OnWaveNum(int num);
    void OnEnemyNum(int num);
    void OnCharactersDeath(int curNum, int totalNum, int itemId, int itemNum, int time);
    void OnReliveSuccess(bool success);
    void OnYuRenDead(int id, int count);
    void ShowPick(bool show);
    void ShowPickTime(float p);
    void ShowAutoType(bool show);
    void ShowGuardNext(int next, int time);
    void ShowGuardVip(float pct);
    void ShowZaiju(bool shang, bool isin);
    void OnBattleChat(int type, string name, string content);
    void OnMapCommand(int type, float x, float y);
    CommonUI.UI.UICompment GetMFUI(string name);
    void ResponseZhanJi(List<BattleAchieve.ZhanJiPlayer> responce);
    void ShowEudemonsAbyssInfo(string levelName, string time, string wave);
}

public interface IBattleMgrHandler
{
    void BattleStart();
    void BattleClear();
}

public interface IBehaviour
{
    void Idle(PlayerStatus status);
    void Wait(PlayerStatus status);
}

public interface ICameraDlgHandler
{
    void OnBeginCallback();
    void OnEndCallback();
}

public interface IFeedBack
{
    /// <summary>
    /// Read-only; implementations only expose a getter.
    /// </summary>
    FeedBackSystem.FeedBackSysType FBT { get; }
    /// <summary>
    /// Returns a bool and takes the feedback type plus a list of string parameters.
    /// </summary>
    bool Open(FeedBackSystem.FeedBackSysType type, List<string> parmList);
}

public interface IFingerControl
{
    /// <summary>
    /// All three flags have both getter and setter, so a caller can switch them at run time.
    /// </summary>
    bool bSelection { get; set; }
    bool bRotation { get; set; }
    bool bDrag { get; set; }
    void Draging(Vector2 newpos);
    void DragEnd();
    void Rotation(Vector2 delta);
}

public interface IGuideComponent
{
    CommonUI.UI.UICompment GetItemComponent(int itemId);
}

public interface IGuideManager
{
    void StartGuide();
    void EndGuide();
}

public interface IInputHandler
{
    /// <summary>
    /// The three OnFSClick overloads differ only in argument: a position, one GameObject, or an
    /// array of GameObjects.
    /// </summary>
    bool OnFSClick(Vector3 pos);
    bool OnFSClick(GameObject obj);
    bool OnFSClick(GameObject[] obj);
    void OnFSDoubleClick(Vector3 pos);
    void OnFSCurrentPos(Vector3 pos);
    void OnFSKeyDown(KeyCode kc);
    void OnFSKeyUp(KeyCode kc);
    void OnFSUp(Vector3 pos);
    void OnDragEnd(Vector3 pos);
    void OnDragBegin(Vector3 pos);
    void OnDragMove(Vector3 pos);
    /// <summary>
    /// The three YaoGan methods take a 2D position and return a bool, unlike WASD, which returns
    /// nothing.
    /// </summary>
    bool YaoGanStart(Vector2 pos2D);
    bool YaoGanMove(Vector2 pos2D);
    bool YaoGanEnd(Vector2 pos2D);
    void WASD(Vector2 pos2D);
    void UseItem();
    void DoSkill(int index);
    void BattleTalk(int index);
    void BattleTalk(string talk);
    void PickItem(bool buy);
    void MapTagCommand(int type, float x, float y);
    void BattleResult(bool win);
    void RequestZhanJi();
}

public interface INetWorkHandler
{
    void RecvDataEventHandler(Talnenia.Net.Protocol protocol);
    void ConnectEventHandler(CommonNetwork.Net.INetSession session);
    void DisconnectEventHandler(CommonNetwork.Net.INetSession session);
    /// <summary>
    /// Receives both an int error code and the exception object.
    /// </summary>
    void ErrorEventHandler(int errorCode, System.Exception e);
}

public interface IOption
{
    void OnOption();
}

public interface IPlayer
{
    void OnIdled(Vector3 targetpos);
    /// <summary>
    /// Two MoveTo overloads return bool, one with target Euler angles and one without; PosTo
    /// returns nothing.
    /// </summary>
    bool MoveTo(Vector3 targetpos, Vector3 targeteulerAngles);
    bool MoveTo(Vector3 targetpos);
    void PosTo(Vector3 pos, Vector3 eulerAngles);
}

public interface IRegionCellHandler
{
    /// <summary>
    /// OnCellIdled has two overloads: a void one taking a Vector3 target and a bool one taking
    /// another IRegionData as target.
    /// </summary>
    void OnCellIdled(IRegionData data, Vector3 target);
    bool OnCellIdled(IRegionData data, IRegionData target);
    bool OnCellSelected(IRegionData data);
    void OnCellCreate(IRegionData data);
    void OnCellDestroy(IRegionData data);
    void OnCellEnter(IRegionData data);
    void OnCellQuit(IRegionData data);
    void OnNavigateCancel(IRegionData data);
}

public interface IRegionData
{
    string GetName();
    string GetRichName();
    /// <summary>
    /// IDs are long, not int.
    /// </summary>
    long GetID();
    GameObject GetRoot();
    void Destroy();
    int Sexy();
    bool PlayAnimation(string name);
    void PlayBehavior(RBehaivor rb);
    float GetHeight();
    float GetSize();
    bool IsVisible();
    /// <summary>
    /// Returns another IRegionData, so one cell can hand back a related cell.
    /// </summary>
    IRegionData GetDlgCell();
    void Sound();
}

public interface IRegionEvent
{
    /// <summary>
    /// Begin reports a bool, and IsDone is a separate query, so completion can be checked after
    /// Begin has returned.
    /// </summary>
    bool Begin(REventData data);
    bool IsDone();
}

public interface IRegionHandler
{
    void OnRegionLoaded(int mapid);
    void OnRegionUnloaded();
}

public interface ISDKBase
{
    /// <summary>
    /// Settable, so the listener that gets SDK results can be swapped at run time.
    /// </summary>
    ISDKListener SDKHandler { get; set; }
    string GetError();
}

public interface ISDKListener
{
    /// <summary>
    /// done defaults to null, so implementations must cope with no completion callback.
    /// </summary>
    void OnSdkRegister(bool sucess, string username, string password, string error, DoneFinishHandler done = null);
    void OnSdkLogin(bool sucess, string username, string password, string error, DoneFinishHandler done = null);
    void OnSdkServerList(bool sucess, string error);
    void OnSdkVersionUpdate(bool sucess, string error);
}

public interface IScene
{
    /// <summary>
    /// Both prepare methods get a PrepareDone callback, so an implementation can finish after the
    /// method returns; the OnLeave and OnEnter methods get only the sender.
    /// </summary>
    void HandlePrepareLeaveScene(SceneManager sender, PrepareDone done);
    void HandleOnLeaveScene(SceneManager sender);
    void HandlePrepareEnterScene(SceneManager sender, PrepareDone done);
    void HandleOnEnterScene(SceneManager sender);
}

public interface IStoryBase
{
    GameObject GetPlayerModel();
    GameObject GetNPCModel(string name);
    void Feature(GameObject obj, CommonUI.Editor.UI.UECanvas canvas, float size);
    void CameraMove(Vector3 target, float time);
    void CameraMoveAndLookAt(Transform target, float time);
    void CameraShake();
    void RestoreCamera();
}

public interface IStoryHandler
{
    void OnEnterStory();
    /// <summary>
    /// Method name spelled as declared; implementers must match it exactly.
    /// </summary>
    void OnQuitStroy();
    void OnCameraMoved();
    void OnRestoreCamera();
    void OnNpcMoved(string name, Vector3 pos);
    void OnPlayerMoved(Vector3 pos);
    void OnCameraShakeCompleted();
    void OnNpcFinishAdd(int id);
    void OnNpcFinishMove(int id);
    void OnNpcFinishAction(int id);
    void OnNpcFinishSkill(int id);
    void OnCameraFinishMove();
    void OnCameraFinishRotate();
    void OnCameraFinishZoom();
    void OnCameraFinishLook();
    void OnCameraFinishShake();
}

public interface IStoryManager
{
    void EnterStory();
    void ExitStory();
}

public interface ITask
{
    /// <summary>
    /// One method takes a single task and the other the whole task list.
    /// </summary>
    void UpdateCurrentTask(BaseTask task);
    void UpdateTaskListUI(List<BaseTask> taskList);
}

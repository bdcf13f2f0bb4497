/*
 * Holds global battle settings and flags as statics, keeps a list of registered battle handlers,
 * and forwards battle commands to injected IBattleControl and IInputHandler objects. Each
 * forwarding method does nothing when its target is unset. The story, PvP-result and HUD flags are
 * changed only through their paired methods. Clear removes the handlers and both injected objects,
 * so they must be set again before commands have any effect.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class BattleAPI
{
    public static byte IsCanAuto = 0;
	public static bool isPause = false;
	public static BattleEnum.BattleType CsvType;//类型
	public static BattleEnum.AutoType CsvAutoType;//自动战斗类型
	public static BattleEnum.QuitType CsvQuitType;//退出方式
	public static BattleEnum.ResultType CsvResultType;//战斗结果类型
	public static BattleEnum.AvatarType CsvAvatarType;//雇佣兵上阵类型

    public static bool IsConn = false;

    public static BattleType Type = BattleType.PVE;

    public static PVPType PType = PVPType.P1V1;

    public static List<IBattleMgrHandler> battlelist = new List<IBattleMgrHandler>();

    public static bool IsTemplateOK = true;

    public static Vector3 CAMERAPOS = new Vector3(0,0,0);

    public static byte CAMERALV = 0;

    public static bool PLAYBGM = true;

    public static bool PLAYSOUND = true;

    public static bool EFFECTSHAKE = true;


    /// <summary>
    /// Duplicates are skipped through Contains, so registering the same handler twice keeps a
    /// single entry.
    /// </summary>
    public static void AddHandler(IBattleMgrHandler handler)
    {
        if (!battlelist.Contains(handler))
        {
            battlelist.Add(handler);
        }
    }

    /// <summary>
    /// The setters are public and the getters private, so outside code can inject these objects but
    /// only this class can use them.
    /// </summary>
    public static IInputHandler input { private get; set; }
    public static IBattleControl control { private get; set; }

    public static bool IsInStory { get; private set; }

    public static bool IsInStartStory { get; set; }

    public static bool IsHideHud { get; private set; }

    public static void EnterStory() {
        IsInStory = true;
        Debuger.LogWarning("   EnterStory    -----------------     ");
    }

    /// <summary>
    /// Leaving a story also clears IsInStartStory, which outside code otherwise sets directly.
    /// </summary>
    public static void LeaveStory() {
        Debuger.LogWarning("   LeaveStory    -----------------     ");
        IsInStory = false;
        IsInStartStory = false;
    }

    /// <summary>
    /// False from EnterPvP until LeavePvP sets it to true.
    /// </summary>
    public static bool IsPvPResult { get; private set; }

    public static void EnterPvP() {
        IsPvPResult = false;
    }

    public static void LeavePvP()
    {
        IsPvPResult = true;
    }

    public static void Clear() {
        battlelist.Clear();
        input = null;
        control = null;
    }

    /// <summary>
    /// Only the HUD flag is reset here; the story, pause and PvP flags keep their values.
    /// </summary>
    public static void Init() {
        IsHideHud = false;
    }

	public static void BattleAuto(bool auto,bool story=false)
    {
        if (control != null) {
            control.BattleAuto(auto,story);
        }
    }

    public static void BattlePause(bool pause) {
        // Pausing is ignored in PvP battles and when no control is set; isPause changes only when
        // the call is forwarded.
        if (control != null && Type != BattleType.PVP)
        {
            Debuger.LogWarning("   BattlePause    -----------------     "+pause);
            control.BattlePause(pause);
            isPause = pause;
        }
    }

    public static void BattleStart() {
        if (control != null) {
            control.BattleStrart();
        }
    }
    //停止战斗
    public static void BattleStop() {
        if (control != null) {
            control.BattleStop();
        }
    }
    //战斗结束
    public static void BattleResult()
    {
        if (control != null)
        {
            control.BattleResult();
        }
    }

    public static void AddSkill(int skillId, int index, bool show = true) {
        if (control != null) {
            control.AddSkill(skillId, index, show);
        }
    }

    /// <summary>
    /// Forwards to the control's story-skill call, not to AddSkill.
    /// </summary>
    public static void DoSkill(int index)
    {
        if (control != null)
        {
            control.DoStorySkill(index);
        }
    }

    public static void UseItem()
    {
        if (input != null)
        {
            input.UseItem();
        }
    }

    public static void ShowHud(bool show) {
        if (control != null)
        {
            control.ShowHud(show);
            // IsHideHud changes only when a control is present, so it follows the last request
            // that was forwarded.
            IsHideHud = !show;
        }
    }

    public static void ShowTip(string tip) {
        if (control != null)
        {
            control.ShowTip(tip);
        }
    }

    public static void PVPLeave() {
        if (control != null)
        {
            control.BattleLeave();
        }
    }
}

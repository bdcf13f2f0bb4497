/*
 * Holds the setup and lifecycle hooks shared by every battle mode. The constructor turns the grade
 * into a zero-based one, applies saved options and reads timing from BattleConfig, and
 * LoadTemplate then gathers the scene, player and skill resources into Res. Callers fill the
 * public Enter* fields before LoadTemplate and Init run. Init, Result, PlayerDead, MonsterDead and
 * the other virtual hooks do nothing here, so each mode subclass overrides the ones it needs, and
 * Clear drops the loaded data and callbacks when a battle ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonAI.Zone;
using CommonAI.Zone.ZoneEditor;
using Talnenia.Net;

public class BattleInit
{   
    /// <summary>
    /// Unit template id used for the player; GetTemplateId sets it from a profession, and
    /// LoadTemplate and Battle_PVE.Init look the unit up by it.
    /// </summary>
    public int userId;
    public EnterBattleToken token;
    public EnterBattleAttribute attribute;
    public EnterBattleTrigger trigger;
    public EnterBattleBuff buff;
    public EnterBattleHP hp;
    public EnterEditorSkill lvSkill;
    public EnterBattlePet pet;
    public EnterBattleTalk talk;
    public EnterBattleTask task;
    public readonly int sceneID;
    public readonly int sceneGrade;

    public BattleConfig Configs{
        get;
        protected set;
    }
    public SceneData LoadSceneData
    {
        get;
        protected set;
    }
    public List<string> Res
    {
        get;
        protected set;
    }

    public List<string> Scripts
    {
        get;
        protected set;
    }

    public string Res_out
    {
        get;
        protected set;
    }

    public EnterShenYuan shenyuan;
    //排位赛***********
    public EnterPaiWei paiwei;

    public int DeadCount;
    public string BattleTarget;

    /// <summary>
    /// Parsed from the scene's goldnum attribute in LoadTemplate; stays 0 if the attribute is
    /// absent or is not a whole number.
    /// </summary>
    public int DropGold;
    /// <summary>
    /// Milliseconds: the configured value for this grade times 1000, or 0 when BattleConfig has no
    /// entry at that index.
    /// </summary>
    public int TimeCount
    {
        get;
        protected set;
    }

    public onRebirth rebirth;
    public onBattleConn BattleConn;
    public onSettingChange SettingChange;

    public delegate void onBattleConn(bool conn);
    public delegate void onRebirth(bool succ,bool net);
    public delegate void onSettingChange();     

    public BattleInit(int sceneID, int _sceneGrade)
    {
        this.sceneID = sceneID;
        // Stores one less than the grade passed in, clamped at 0, so grades 0 and 1 both give 0
        // and grade 3 gives 2.
        sceneGrade = _sceneGrade - 1 < 0 ? 0 : _sceneGrade - 1;

        // InitBySetting and InitTask are virtual, so a subclass's overrides run here before that
        // subclass's own constructor body; SettingChange cannot have been assigned yet, so no
        // callback fires at this point.
        InitBySetting();
        InitTask();

        // BattleConfig receives the grade as passed in, while the TimeCount lookup below uses the
        // zero-based sceneGrade; for example grade 2 reads TimeCount[1].
        Configs = new BattleConfig(sceneID, _sceneGrade);
        if (Configs.TimeCount.Count > sceneGrade)
        {
            TimeCount = Configs.TimeCount[sceneGrade] * 1000;
        }
    }

    /// <summary>
    /// BattleTemplate.LoadTemplates must have run, and userId and lvSkill must be set, before this
    /// is called; it fills Scripts, DropGold, Res and Res_out from the scene, then adds the player
    /// unit's resources and the skills' resources.
    /// </summary>
    public virtual void LoadTemplate()
    {
        LoadSceneData = BattleTemplate.Templates.LoadScene(sceneID, false, false);
        LoadSceneData.DefaultUnitLevel = sceneGrade;
        Scripts = new List<string>();
        // Collects the script of each run-client-script action in each scene event, skipping
        // events that have no action data.
        foreach (ZoneEvent ev in LoadSceneData.Events)
        {
            if (ev.Actions != null && ev.Actions.Datas != null)
            {
                foreach (var d in ev.Actions.Datas)
                {
                    if (d is CommonAI.Zone.ZoneEditor.EventTrigger.RunClientScriptFileAction)
                    {
                        Scripts.Add((d as CommonAI.Zone.ZoneEditor.EventTrigger.RunClientScriptFileAction).Script.ToString());
                    }
                }
            }
        }

        string s = string.Empty;
        if (UnitAttri.UnitCellAttri(LoadSceneData.Attributes, AttrDefine.goldnum, out s))
        {
            int.TryParse(s, out DropGold);
        }

        // Scene resources whose lower-cased names end in zs.assetbundles or ss.assetbundles are
        // left out; the rest are added once each, and Res_out takes the last name containing
        // f_out, matched case-sensitively.
        ICollection<string> resources = BattleTemplate.Templates.SelectTemplates(LoadSceneData);
        Res = new List<string>();
        foreach (string r in resources)
        {
            if (!r.ToLower().EndsWith("zs.assetbundles") && !r.ToLower().EndsWith("ss.assetbundles"))
            {
                if (!Res.Contains(r))
                    Res.Add(r);
                if (r.IndexOf("f_out") > -1)
                {
                    Res_out = r;
                }
            }
        }

        UnitInfo payer = BattleTemplate.Templates.Templates.getUnit(userId);

        if (payer != null)
        {
            // The player unit's resources go through the same filter and may replace Res_out.
            ICollection<string> resources1 = BattleTemplate.Templates.SelectTemplates(payer);
            foreach (string r in resources1)
            {
                if (!r.ToLower().EndsWith("zs.assetbundles") && !r.ToLower().EndsWith("ss.assetbundles"))
                {
                    if (!Res.Contains(r))
                        Res.Add(r);
                    if (r.IndexOf("f_out") > -1)
                    {
                        Res_out = r;
                    }
                }
            }
        }

        if (lvSkill != null)
        {
            foreach (EditorSkill l in lvSkill.skills)
            {
                int tid = l.skillId;
                if (BattleTemplate.Templates.Templates != null)
                {
                    // Skill templates are looked up as skillId * 100 + 1, so skill 12 reads
                    // template 1201; their resources skip the suffix filter and never set Res_out.
                    SkillTemplate st = (SkillTemplate)BattleTemplate.Templates.Templates.getSkill(tid * 100 + 1);
                    if (st != null)
                    {
                        ICollection<string> resources1 = BattleTemplate.Templates.SelectTemplates(st);
                        foreach(string r1 in resources1)
                        {
                            if (!Res.Contains(r1))
                                Res.Add(r1);
                        }
                    }
                }
                else
                {
                    // When no templates are loaded, each skill logs an error carrying the scene id
                    // and adds nothing.
                    Debuger.LogError("  ----------         " + sceneID);
                }

            }
        }

    }

    public virtual UnitInfo Init()
    {
        return null;
    }

    public virtual UnitInfo InitRobot()
    {
        return null;
    }

    public virtual void Result(bool win, int hp, int combos, int time = 0)
    {

    }

    public virtual void PlayerDead(int type)
    {

    }

    public virtual int MonsterDead(int id)
    {
        return 0;
    }

    public virtual void InitTask()
    {

    }

    public virtual string InitWeapon()
    {
        string weaponSkin = string.Empty;

        // Only the entry with key 1 is used; its chartlet is returned, or an empty string when
        // there is no such entry.
        foreach (var kv in GameSystem.GetInstance().GetFashionSystem().fashionItemList)
        {
            GFashionItem fi = kv.Value;
            if (kv.Key == 1)
            {
                // 1 主武器皮肤，左武器皮肤
                weaponSkin = fi.chartlet;
            }
        }
        return weaponSkin;
    }

    /// <summary>
    /// Professions 1, 2 and 3 each get their own unit template id; any other value falls back to
    /// the id used for 1.
    /// </summary>
    public virtual void GetTemplateId(byte prof)
    {
        switch (prof)
        {
            //战士
            case 1:
                userId = 10100001;
                break;
            //游侠
            case 2:
                userId = 10100002;
                break;
            //牧师
            case 3:
                userId = 10100003;
                break;
            default:
                userId = 10100001;
                break;
        }
    }

    /// <summary>
    /// Releases the config and the resource list, resets HerosBattleSystem, and drops the token,
    /// attribute, skill, pet, trigger, buff and hp data and all three callbacks; LoadTemplate must
    /// run again before Res or LoadSceneData is read.
    /// </summary>
    public void Clear()
    {
        if (Configs != null)
        {
            Configs.Clear();
            Configs = null;
        }

        HerosBattleSystem.Instance.Clear();
        LoadSceneData = null;

        if (Res != null)
        {
            Res.Clear();
            Res = null;
        }
        token = null;
        attribute = null;
        lvSkill = null;
        pet = null;
        trigger = null;
        buff = null;
        hp = null;
        rebirth = null;
        BattleConn = null;
        SettingChange = null;

    }

    /// <summary>
    /// Copies the saved option values into BattleAPI's static settings, then notifies SettingChange
    /// if a listener is attached; calling it again re-applies changed options.
    /// </summary>
    public virtual void InitBySetting()
    {
        OptionData od = OptionsSystem.Option;
        BattleAPI.CAMERAPOS = od.CameraPos;
        BattleAPI.CAMERALV = (byte)od.Camera;
        BattleAPI.PLAYBGM = od.Music;
        BattleAPI.PLAYSOUND = od.Sound;
        BattleAPI.EFFECTSHAKE = od.CameraShake;

        if (SettingChange != null)
            SettingChange();
    }

    /// <summary>
    /// Returns false only for the loaded scene's own file name and true for every other resource,
    /// so LoadSceneData must be loaded first.
    /// </summary>
    public bool FilterRes(string s)
    {
        if (s == LoadSceneData.FileName)
        {
            return false;
        }
        return true;
    }

    public virtual void ActorOk()
    {

    }

    /// <summary>
    /// The id string is comma separated: the first field is the numeric message id and the rest
    /// become string parameters, so "12,a,b" shows message 12 with parameters a and b.
    /// </summary>
    public void MessageTip(string id)
    {
        int messageid = 0;
        List<string> array = new List<string>();

        if (!string.IsNullOrEmpty(id))
        {
            int index = 0;
            foreach (string s in id.Split(','))
            {
                if (index == 0)
                {
                    int.TryParse(s, out messageid);
                }
                else
                {
                    array.Add(s);
                }
                index++;
            }
        }

        // Nothing is shown when the string is empty or its first field does not parse to a number
        // above 0; with no extra fields strParam is left unset.
        if (messageid > 0)
        {
            Message m = new Message();
            m.id = messageid;
            if (array.Count > 0)
            {
                m.strParam = array.ToArray();
            }
            HerosPrompt.Prompt(m, null, null, false);
        }
    }

    public virtual void DoWin()
    {
    }

    public virtual void GetItem(int id,int num)
    {

    }
}

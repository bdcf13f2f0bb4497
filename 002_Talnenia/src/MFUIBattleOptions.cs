/*
 * Builds an in-battle settings popup from a GUI layout file, labels its toggle buttons from
 * language text, and lets the player change quality, camera distance, music and sound. The
 * constructor filters the game-tab setting rows, loads the layout, binds the toggles, and then
 * fills them from a clone of the current options. Each toggle change saves the clone through the
 * options system at once, after first snapshotting the prior options into mOldOptionData. Continue
 * saves the edited options and closes. Quit, or any other close, saves the snapshot back, and quit
 * then ends the battle according to the level's quit mode.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using CommonUI.UI;
using CommonUI.Action;
using CommonUI.Node;
using CommonUI.Editor.UI;


public class MFUIBattleOptions : MaskLayerUI
{
    #region gui
    UERoot mRoot;
    UEToggleButton qualityHigh, qualityMid, qualityLow, cameraFar, cameraMid, cameraNear, music, sound;
    UETextButton mQuitBtn;
    UETextButton mContinueBtn;
    /// <summary>
    /// mOptionData is the working copy the toggles edit; mOldOptionData stays null until the first
    /// Refresh, then holds the options as they were before any edit.
    /// </summary>
    OptionData mOldOptionData, mOptionData;
    #endregion

    OptionsSystem optionSys;
    List<SettingsCsv> data;
    public IInputHandler mInput;




    #region 对外接口

    public MFUIBattleOptions()
    {
        // The rows must be loaded before LoadFile, because findComponent looks up its label rows
        // in data.
        data = GetData(MFUIOptions.MFUIOptionsTab.Game);
        LoadFile();
    }

    void LoadFile()
    {
        mRoot = (UERoot)CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanzhong/UI_shezhi.gui.xml");
        AddChild(mRoot);
        // Centres the root in the layer's bounds; Init then shifts the inner canvas back by half
        // its size so the canvas sits centred on that point.
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        mRoot.TouchPassHere = true;
        findComponent();
        Init();
    }

    public override void Dispose()
    {
        qualityHigh = null;
        qualityMid = null;
        qualityLow = null;
        cameraFar = null;
        cameraMid = null;
        cameraNear = null;
        music = null;
        sound = null;

        mQuitBtn = null;
        mContinueBtn = null;
        base.Dispose();
    }
    /// <summary>
    /// Set by Continue; HideCallBack reads it to decide whether to restore the snapshot.
    /// </summary>
    bool isContinue = false;
    public override void Show()
    {
        isShow = true;
        Enable = true;
        // Pops the root in from a tenth of its size to full scale over 0.4 seconds with an elastic
        // ease.
        mRoot.ScaleX = 0.1f;
        mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1f;
        action.ScaleY = 1f;
        action.Duration = 0.4f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.EaseOutElastic;
        mRoot.AddAction(action);
    }

    public override void Hide()
    {
        isShow = false;
        ScaleX = ScaleY = 1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = 0.3f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.EaseOutSine;
        // The shrink must finish before HideCallBack detaches and disposes the layer.
        action.ActionFinishCallBack += HideCallBack;
        mRoot.AddAction(action);
    }

    protected override void  HideCallBack(IActionCompment sender)
    {
        RemoveFromParent(false);
        Dispose();
        BattleAPI.BattlePause(false);
        // Any close other than Continue writes back the options captured before the first edit,
        // undoing the live changes.
        if (!isContinue)
        {
            optionSys.Save(mOldOptionData, false, true);
        }
    }


    #endregion

    #region 数据
    /// <summary>
    /// 取出设置分页数据
    /// </summary>
    public List<SettingsCsv> GetData(MFUIOptions.MFUIOptionsTab tab)
    {
        // Copies each setting row whose tab value matches the requested tab; returns an empty list
        // when the setting map is null.
        List<SettingsCsv> result = new List<SettingsCsv>();

        if (ItemManager.getInstance.settingMap != null)
        {
            foreach (var item in ItemManager.getInstance.settingMap)
            {
                if (item.Value.settingTabEnum == (int)tab)
                {
                    result.Add(new SettingsCsv(item.Value));
                }
            }
        }
        return result;
    }

    private SettingsCsv getItem(int id)
    {
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].settingId == id)
            {
                return data[i];
            }
        }
        // An id missing from data yields a placeholder row with text id -1, so its labels come
        // from getLabelName's fallback when the language map has no such key.
        return new SettingsCsv() { settingId = id, settingTabEnum = 1, settingTexts = -1, settingParas = string.Empty };
    }

    /// <summary>
    /// 取显示名
    /// </summary>
    private IEnumerator getLabelName(SettingsCsv item)
    {
        // Yields the comma-separated parts of the language text in order, so "High,Mid,Low" gives
        // three labels, then yields "UnKnown" forever so callers can step as often as they need.
        if (ItemManager.getInstance.languageMap.ContainsKey(item.settingTexts))
        {
            string labelName = ItemManager.getInstance.getLanguageText(item.settingTexts);
            string[] arr = labelName.Split(new char[] { ',' });
            for (int i = 0; i < arr.Length; i++)
            {
                yield return arr[i];
            }
        }

        while (true)
        {
            yield return "UnKnown";
        }
    }
    #endregion

    void findComponent()
    {
        optionSys = GameSystem.GetGameSystem<OptionsSystem>();
        SettingsCsv g;
        IEnumerator enable;
        // Each setting id labels one group: this row's first three parts name the quality toggles,
        // the next row's three name the camera toggles, and music and sound each take the first
        // part of their own row.
        g = getItem(92001001);
        enable = getLabelName(g);
        // MoveNext must run before each read of Current, since Current has no value before the
        // first step.
        enable.MoveNext();
        qualityHigh = getToggleBtn("type1_01", enable.Current.ToString());
        enable.MoveNext();
        qualityMid = getToggleBtn("type1_02", enable.Current.ToString());
        enable.MoveNext();
        qualityLow = getToggleBtn("type1_03", enable.Current.ToString());
        g = getItem(92001002);
        enable = getLabelName(g);
        enable.MoveNext();
        cameraFar = getToggleBtn("type2_01", enable.Current.ToString());
        enable.MoveNext();
        cameraMid = getToggleBtn("type2_02", enable.Current.ToString());
        enable.MoveNext();
        cameraNear = getToggleBtn("type2_03", enable.Current.ToString());
        g = getItem(92001003);
        enable = getLabelName(g);
        enable.MoveNext();
        music = getToggleBtn("type3_01", enable.Current.ToString());
        g = getItem(92001004);
        enable = getLabelName(g);
        enable.MoveNext();
        sound = getToggleBtn("type4_01", enable.Current.ToString());
    }

    UEToggleButton getToggleBtn(string targetName, string desc)
    {
        // Each named canvas holds the label Txt_text and the toggle Tbtn_checked; the label gets
        // desc and the toggle is returned.
        var Cvs = mRoot.GetUI(targetName) as UECanvas;
        var Txt = Cvs.GetUI("Txt_text") as UELabel;
        Txt.Text = desc;
        return Cvs.GetUI("Tbtn_checked") as UEToggleButton;
    }
    public void Init()
    {
        mOldOptionData = null;
        mOptionData = new OptionData(OptionsSystem.Option);//clone 对象

        var uiCvs = mRoot.GetUI("Cvs_shezhi") as UECanvas;
        uiCvs.X = -uiCvs.Width * 0.5f;
        uiCvs.Y = -uiCvs.Height * 0.5f;

        mQuitBtn = mRoot.GetUI("Btn_tuichu") as UETextButton;
        mContinueBtn = mRoot.GetUI("Btn_jixu") as UETextButton;
        mQuitBtn.OnTouchClick = OnClickQuit;
        mContinueBtn.OnTouchClick = OnClickContinue;

        qualityHigh.OnTouchBegin = OnQuality;
        qualityMid.OnTouchBegin = OnQuality;
        qualityLow.OnTouchBegin = OnQuality;

        cameraFar.OnTouchBegin = OnCamera;
        cameraMid.OnTouchBegin = OnCamera;
        cameraNear.OnTouchBegin = OnCamera;

        music.OnTouchBegin = OnMusic;
        sound.OnTouchBegin = OnSound;

        // Selects whichever toggle in each three-way group matches the cloned option.
        qualityHigh.IsSelect = (mOptionData.Quality == OptionData.QuaLvlType.High) ? true : false;
        qualityMid.IsSelect = (mOptionData.Quality == OptionData.QuaLvlType.Mid) ? true : false;
        qualityLow.IsSelect = (mOptionData.Quality == 0) ? true : false;

        cameraFar.IsSelect = (mOptionData.Camera == OptionData.CamLvlType.Far) ? true : false;
        cameraMid.IsSelect = (mOptionData.Camera == OptionData.CamLvlType.Mid) ? true : false;
        cameraNear.IsSelect = (mOptionData.Camera == OptionData.CamLvlType.Near) ? true : false;

        music.IsSelect = mOptionData.Music;
        sound.IsSelect = mOptionData.Sound;
        SetQuitBtn();
    }

    private void OnQuality(DisplayNode sender)
    {
        var v = (UEToggleButton)sender;
        // Works as a radio set: a toggle that is now selected sets the option and clears its two
        // siblings, while a touch that leaves it unselected falls to the else branch and
        // re-selects it, so one always stays on.
        if (v == qualityHigh && qualityHigh.IsSelect)
        {
            mOptionData.Quality = OptionData.QuaLvlType.High;
            qualityMid.IsSelect = false;
            qualityLow.IsSelect = false;
        }
        else if (v == qualityMid && qualityMid.IsSelect)
        {
            mOptionData.Quality = OptionData.QuaLvlType.Mid;
            qualityHigh.IsSelect = false;
            qualityLow.IsSelect = false;
        }
        else if (v == qualityLow && qualityLow.IsSelect)
        {
            mOptionData.Quality = OptionData.QuaLvlType.Low;
            qualityHigh.IsSelect = false;
            qualityMid.IsSelect = false;
        }
        else
        {
            v.IsSelect = true;
        }
        Refresh();
    }

    private void OnCamera(DisplayNode sender)
    {
        // Same radio-set logic as OnQuality, applied to camera distance.
        var v = (UEToggleButton)sender;
        if (v == cameraFar && cameraFar.IsSelect)
        {
            mOptionData.Camera = OptionData.CamLvlType.Far;
            cameraMid.IsSelect = false;
            cameraNear.IsSelect = false;
        }
        else if (v == cameraMid && cameraMid.IsSelect)
        {
            mOptionData.Camera = OptionData.CamLvlType.Mid;
            cameraFar.IsSelect = false;
            cameraNear.IsSelect = false;
        }
        else if (v == cameraNear && cameraNear.IsSelect)
        {
            mOptionData.Camera = OptionData.CamLvlType.Near;
            cameraFar.IsSelect = false;
            cameraMid.IsSelect = false;
        }
        else
        {
            v.IsSelect = true;
        }
        Refresh();
    }

    private void OnMusic(DisplayNode sender)
    {
        // Music and sound are independent on/off toggles, copied straight into the working
        // options.
        mOptionData.Music = music.IsSelect;
        Refresh();
    }

    private void OnSound(DisplayNode sender)
    {
        mOptionData.Sound = sound.IsSelect;
        Refresh();
    }


    void OnClickQuit(DisplayNode sender)
    {
        isContinue = false;
        Hide();
        // isContinue was just cleared, so this always restores the pre-edit snapshot; HideCallBack
        // restores it again once the shrink finishes.
        if (!isContinue)
        {
            optionSys.Save(mOldOptionData, false, true);
        }

        BattleAPI.BattleResult();
        MFUIAlertManager.Instance.CloseAllAlertUI();
        NGUIApi.CloseUIPanel(0x30010000u);
        MFUIMgr.CloseUIPanel(0x2007FFFFu);
        GameSystem.GetGameSystem<BattleSystem>().RequestBattlePlayerLeave();

        UETextButton v = sender as UETextButton;
        // SetQuitBtn set UserTag from the level's quit mode, and it picks which leave or result
        // path runs below.
        int quitType = v.UserTag;
        switch (quitType)
        {
            case (int)LevelTypeCsv.QuitMode.COMMOM:
                GameSystem.GetGameSystem<BattleSystem>().RequestBattlePlayerLeave();
                break;
            case (int)LevelTypeCsv.QuitMode.GUANQIA:
                if (mInput != null)
                {
                    mInput.BattleResult(true);
                }
                break;
            case (int)LevelTypeCsv.QuitMode.HUODONG:
                if (mInput != null)
                {
                    mInput.BattleResult(false);
                }
                break;
        }
    }

    void OnClickContinue(DisplayNode sender)
    {
        BattleAPI.BattlePause(false);
        // Saves the edited options as final; setting isContinue afterwards keeps HideCallBack from
        // reverting them.
        optionSys.Save(mOptionData, false, true);
        isContinue = true;
        Hide();
    }

    /// <summary>
    /// 判断返回主城按钮是否显示
    /// </summary>
    private void SetQuitBtn()
    {
        // Takes the first comma-separated field of the current level type's quit mode as the
        // button tag, so "2,0" gives 2; the NOBODY mode disables the button.
        LevelTypeCsv ltc = ItemManager.getInstance.levelTypeMap[(int)BattleAPI.CsvType];
        int tag = int.Parse(ltc.levelQuitMode.Split(new char[] { ',' })[0]);
        mQuitBtn.UserTag = tag;
        if (tag == (int)LevelTypeCsv.QuitMode.NOBODY)
        {
            mQuitBtn.Disable = true;
            mQuitBtn.Enable = false;
        }
    }

    public void Refresh()
    {
        if (optionSys != null)
        {
            // Snapshots the options only once, before the first edit is saved, so later toggles
            // keep the same restore point; when optionSys is null nothing is saved.
            if (mOldOptionData == null)
            {
                mOldOptionData = new OptionData(OptionsSystem.Option);
            }
            optionSys.Save(mOptionData, false, true);
        }
    }
}

/*
 * Builds the Game page of the options panel: three quality toggles, three camera toggles, a music
 * toggle and a sound toggle. Their labels come from the localized text of the settings rows for
 * the Game tab. Each touch writes the choice into the owner's mOptionData and calls the owner's
 * Refresh, while UpdateData copies mOptionData back into the toggle states whenever the owner
 * shows the page or receives an update. The constructor fetches the rows before LoadFile,
 * findComponent and Init, because findComponent labels buttons from them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;


public class MFUISettingPageGame : MFUIFormBase
{
    UERoot mRoot;
    MFUIOptions mMFUIOptions;
    UEToggleButton qualityHigh = null;
    UEToggleButton qualityMid = null;
    UEToggleButton qualityLow = null;
    UEToggleButton cameraFar = null;
    UEToggleButton cameraMid = null;
    UEToggleButton cameraNear = null;
    UEToggleButton music = null;
    UEToggleButton sound = null;

    /// <summary>
    /// Rows for the Game tab, taken from the owner's GetData and searched by getItem.
    /// </summary>
    List<SettingsCsv> data = null;
    public MFUISettingPageGame(MFUIOptions root)
    {
        mMFUIOptions = root;
        data = root.GetData(MFUIOptions.MFUIOptionsTab.Game);
        LoadFile();
        findComponent();
        Init();
    }
    public override bool IsFullScreen()
    {
        return false;
    }
    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/shezhi/UI_youxishezhi.gui.xml") as UERoot;
        AddChild(mRoot);
    }
    /// <summary>
    /// Linear search by settingId. When no row matches, it returns a placeholder row for that id
    /// with settingTexts -1 and empty parameters, so findComponent can still go on.
    /// </summary>
    SettingsCsv getItem(int id)
    {
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].settingId == id)
            {
                return data[i];
            }
        }
        return new SettingsCsv()
        {
            settingId = id,
            settingTabEnum = 1,
            settingTexts = -1,
            settingParas = string.Empty,
        };
    }

    /// <summary>
    /// Yields the comma-separated parts of the localized text for settingTexts when the language
    /// map holds that key, then "UnKnown" without end. Callers can therefore call MoveNext once per
    /// button. Example: text "A,B" with three buttons gives A, B, UnKnown.
    /// </summary>
    IEnumerator getLabelName(SettingsCsv item)
    {
        if (ItemManager.getInstance.languageMap.ContainsKey(item.settingTexts))
        {
            string labelName = ItemManager.getInstance.getLanguageText(item.settingTexts);
            string[] arr = labelName.Split(',');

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

    /// <summary>
    /// Each group's row supplies its labels in button order, with MoveNext called before each
    /// Current is read.
    /// </summary>
    void findComponent()
    {
        SettingsCsv item = getItem(92001001);
        IEnumerator idx = getLabelName(item);
        idx.MoveNext();

        qualityHigh = getToggleBtn("type1_01", idx.Current.ToString());
        idx.MoveNext();
        qualityMid = getToggleBtn("type1_02", idx.Current.ToString());
        idx.MoveNext();
        qualityLow = getToggleBtn("type1_03", idx.Current.ToString());

        item = getItem(92001002);
        idx = getLabelName(item);
        idx.MoveNext();

        cameraFar = getToggleBtn("type2_01", idx.Current.ToString());
        idx.MoveNext();
        cameraMid = getToggleBtn("type2_02", idx.Current.ToString());
        idx.MoveNext();
        cameraNear = getToggleBtn("type2_03", idx.Current.ToString());

        item = getItem(92001003);
        idx = getLabelName(item);
        idx.MoveNext();
        music = getToggleBtn("type3_01", idx.Current.ToString());

        item = getItem(92001004);
        idx = getLabelName(item);
        idx.MoveNext();
        sound = getToggleBtn("type4_01", idx.Current.ToString());
    }
    /// <summary>
    /// Each named canvas holds a Txt_text label and a Tbtn_checked toggle, and the label text is
    /// set before the toggle is returned.
    /// </summary>
    UEToggleButton getToggleBtn(string targetName, string desc)
    {
        UECanvas cvs = mRoot.GetUI(targetName) as UECanvas;
        UELabel lbl = cvs.GetUI("Txt_text") as UELabel;
        lbl.Text = desc;
        return cvs.GetUI("Tbtn_checked") as UEToggleButton;
    }
    public override void Init()
    {
        base.Init();
        mRoot.TouchPassHere = true;
        base.TouchPassHere = true;
        qualityHigh.OnTouchBegin = OnQuality;
        qualityMid.OnTouchBegin = OnQuality;
        qualityLow.OnTouchBegin = OnQuality;
        cameraFar.OnTouchBegin = OnCamera;
        cameraMid.OnTouchBegin = OnCamera;
        cameraNear.OnTouchBegin = OnCamera;
        music.OnTouchBegin = OnMusic;
        sound.OnTouchBegin = OnSound;
    }
    /// <summary>
    /// When the touched button reports itself selected, the matching quality is stored and the
    /// other two are cleared. Otherwise the button is set back to selected, so one of the three
    /// stays chosen. Refresh runs in both cases.
    /// </summary>
    void OnQuality(DisplayNode sender)
    {
        UEToggleButton self = (UEToggleButton)sender;
        if (self == qualityHigh && qualityHigh.IsSelect)
        {
            mMFUIOptions.mOptionData.Quality = OptionData.QuaLvlType.High;
            qualityMid.IsSelect = false;
            qualityLow.IsSelect = false;
        }
        else if (self == qualityMid && qualityMid.IsSelect)
        {
            mMFUIOptions.mOptionData.Quality = OptionData.QuaLvlType.Mid;
            qualityHigh.IsSelect = false;
            qualityLow.IsSelect = false;
        }
        else if (self == qualityLow && qualityLow.IsSelect)
        {
            mMFUIOptions.mOptionData.Quality = OptionData.QuaLvlType.Low;
            qualityHigh.IsSelect = false;
            qualityMid.IsSelect = false;
        }
        else
        {
            self.IsSelect = true;
        }
        mMFUIOptions.Refresh();
    }
    /// <summary>
    /// Same pattern as OnQuality, for the three camera distances.
    /// </summary>
    void OnCamera(DisplayNode sender)
    {
        UEToggleButton self = (UEToggleButton)sender;
        if (self == cameraFar && cameraFar.IsSelect)
        {
            mMFUIOptions.mOptionData.Camera = OptionData.CamLvlType.Far;
            cameraMid.IsSelect = false;
            cameraNear.IsSelect = false;
        }
        else if (self == cameraMid && cameraMid.IsSelect)
        {
            mMFUIOptions.mOptionData.Camera = OptionData.CamLvlType.Mid;
            cameraFar.IsSelect = false;
            cameraNear.IsSelect = false;
        }
        else if (self == cameraNear && cameraNear.IsSelect)
        {
            mMFUIOptions.mOptionData.Camera = OptionData.CamLvlType.Near;
            cameraFar.IsSelect = false;
            cameraMid.IsSelect = false;
        }
        else
        {
            self.IsSelect = true;
        }
        mMFUIOptions.Refresh();
    }

    /// <summary>
    /// Music and sound are single toggles whose state is stored as a bool.
    /// </summary>
    void OnMusic(DisplayNode sender)
    {
        mMFUIOptions.mOptionData.Music = music.IsSelect;
        mMFUIOptions.Refresh();
    }
    void OnSound(DisplayNode sender)
    {
        mMFUIOptions.mOptionData.Sound = sound.IsSelect;
        mMFUIOptions.Refresh();
    }

    public void UpdateData()
    {
        qualityHigh.IsSelect = (mMFUIOptions.mOptionData.Quality == OptionData.QuaLvlType.High) ? true : false;
        qualityMid.IsSelect = (mMFUIOptions.mOptionData.Quality == OptionData.QuaLvlType.Mid) ? true : false;
        // Low is shown selected when the numeric value of Quality is 0, rather than by comparison
        // with the named Low value.
        qualityLow.IsSelect = ((int)mMFUIOptions.mOptionData.Quality == 0) ? true : false;

        cameraFar.IsSelect = (mMFUIOptions.mOptionData.Camera == OptionData.CamLvlType.Far) ? true : false;
        cameraMid.IsSelect = (mMFUIOptions.mOptionData.Camera == OptionData.CamLvlType.Mid) ? true : false;
        cameraNear.IsSelect = (mMFUIOptions.mOptionData.Camera == OptionData.CamLvlType.Near) ? true : false;

        music.IsSelect = mMFUIOptions.mOptionData.Music;
        sound.IsSelect = mMFUIOptions.mOptionData.Sound;
    }

    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }
    /// <summary>
    /// Detaches every touch handler and drops the button references.
    /// </summary>
    public override void UnInit()
    {
        qualityHigh.OnTouchBegin = null;
        qualityMid.OnTouchBegin = null;
        qualityLow.OnTouchBegin = null;
        cameraFar.OnTouchBegin = null;
        cameraMid.OnTouchBegin = null;
        cameraNear.OnTouchBegin = null;
        music.OnTouchBegin = null;
        sound.OnTouchBegin = null;


        qualityHigh = null;
        qualityMid = null;
        qualityLow = null;
        cameraFar = null;
        cameraMid = null;
        cameraNear = null;
        music = null;
        sound = null;
    }
}

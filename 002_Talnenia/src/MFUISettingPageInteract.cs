/*
 * Builds the interaction settings panel, which has four toggle rows from a GUI layout. The row
 * labels come from this tab's settings rows. Each toggle writes one boolean into the option data
 * shared through the owning MFUIOptions. The constructor fixes the order: load the layout, then
 * locate and label the rows, then set pass-through and touch handlers, since each step reads what
 * the step before created. Touches flow from a button through onToggle into mOptionData and on to
 * MFUIOptions.Refresh, while UpdateData copies the option data back onto the buttons.
 */
using System.Collections.Generic;
using CommonUI.UI;
using CommonUI.Editor.UI;
using CommonUI.Editor;

public class MFUISettingPageInteract : MFUIFormBase
{
    UERoot mRoot;
    MFUIOptions mMFUIOptions;

    UEToggleButton btnDisplayPlayer;
    UEToggleButton btnBattleCameraShake;
    UEToggleButton btnTeamInvite;
    UEToggleButton btnBattleInvite;

    /// <summary>
    /// Settings rows of the Interact tab, which getItem searches to label the toggles.
    /// </summary>
    List<SettingsCsv> data;
    public MFUISettingPageInteract(MFUIOptions root)
        : base()
    {
        Init();
        mMFUIOptions = root;

        // Must be filled before findComponent runs, because findComponent reads it through
        // getLabelName.
        data = root.GetData(MFUIOptions.MFUIOptionsTab.Interact);

        LoadFile();
        findComponent();
        init();
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    void init()
    {
        mRoot.TouchPassHere = true;
        TouchPassHere = true;

        btnDisplayPlayer.OnTouchBegin = onToggle;
        btnBattleCameraShake.OnTouchBegin = onToggle;
        btnTeamInvite.OnTouchBegin =onToggle;
        btnBattleInvite.OnTouchBegin = onToggle;
    }

    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/shezhi/UI_jiaohushezhi.gui.xml") as UERoot;
        this.AddChild(mRoot);
    }

    /// <summary>
    /// Linear search by settingId. If no row matches, it returns a placeholder row with text id -1
    /// and empty parameters, so getLabelName still has a row to look up.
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
        return new SettingsCsv() { settingId = id, settingTabEnum = 2, settingTexts = -1, settingParas = string.Empty } ;
    }

    /// <summary>
    /// Returns the language text for the row's text id, or "UnKnown" when the language map has no
    /// entry for that id.
    /// </summary>
    string getLabelName(int id)
    {
        SettingsCsv csv = getItem(id);
        if (ItemManager.getInstance.languageMap.ContainsKey(csv.settingTexts))
        {
            return ItemManager.getInstance.getLanguageText(csv.settingTexts);
        }

        return "UnKnown";
    }

    void findComponent()
    {
        // Each layout block, type5_01 to type8_01, holds a Txt_text label and a Tbtn_checked
        // toggle. The numbers are settingId values looked up in data.
        btnDisplayPlayer = getToggleBtn("type5_01", getLabelName(92002001));
        btnBattleCameraShake = getToggleBtn("type6_01", getLabelName(92002002));
        btnTeamInvite = getToggleBtn("type7_01", getLabelName(92002003));
        btnBattleInvite = getToggleBtn("type8_01", getLabelName(92002004));
    }

    UEToggleButton getToggleBtn(string targetName, string desc)
    {
        UECanvas baseCanvas = mRoot.GetUI(targetName) as UECanvas;
        UELabel label = baseCanvas.GetUI("Txt_text") as UELabel;
        label.Text = desc;
        return baseCanvas.GetUI("Tbtn_checked") as UEToggleButton;
    }

    /// <summary>
    /// One handler serves all four toggles. The sender is matched by reference against the button
    /// fields, and Refresh runs even when no field matches.
    /// </summary>
    private void onToggle(CommonUI.Node.DisplayNode sender)
    {
        if (sender == btnDisplayPlayer)
        {
            mMFUIOptions.mOptionData.AlterSyncPlayer = (sender as UEToggleButton).IsSelect;
        }
        else if (sender == btnBattleCameraShake)
        {
            mMFUIOptions.mOptionData.CameraShake = (sender as UEToggleButton).IsSelect;
        }
        else if (sender == btnTeamInvite)
        {
            mMFUIOptions.mOptionData.TeamInvite = (sender as UEToggleButton).IsSelect;
        }
        else if (sender == btnBattleInvite)
        {
            mMFUIOptions.mOptionData.Singled = (sender as UEToggleButton).IsSelect;
        }
        mMFUIOptions.Refresh();
    }

    /// <summary>
    /// Works in the opposite direction to onToggle: it sets each toggle's selection from the
    /// current option data.
    /// </summary>
    public void UpdateData()
    {
        OptionData mData = mMFUIOptions.mOptionData;
        btnDisplayPlayer.IsSelect = mMFUIOptions.mOptionData.AlterSyncPlayer;
        btnBattleCameraShake.IsSelect = mMFUIOptions.mOptionData.CameraShake;
        btnTeamInvite.IsSelect = mMFUIOptions.mOptionData.TeamInvite;
        btnBattleInvite.IsSelect = mMFUIOptions.mOptionData.Singled;
    }

    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }

    /// <summary>
    /// Drops the references to the layout, the owner and the toggles. Dispose calls this before the
    /// base class disposes.
    /// </summary>
    public override void UnInit()
    {
        mRoot = null;
        mMFUIOptions = null;

        btnDisplayPlayer = null;
        btnBattleCameraShake = null;
        btnTeamInvite = null;
        btnBattleInvite = null;
    }

}

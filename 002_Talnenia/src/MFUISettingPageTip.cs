/*
 * Builds the tip settings page the same way as the push page: a scrolling list of two-column rows
 * cloned from a template, one for each settings row of the Tip tab. Here each row's parameter
 * string is a single integer id that keys into NoMorePromptDict. The PromptEnum stored for that id
 * decides the toggle's initial state. Toggling a row writes a PromptEnum back for that id and then
 * refreshes the owning options. UpdateData rebuilds all rows from the current dictionary.
 */
using System;
using System.Collections.Generic;
using CommonUI.UI;
using CommonUI.Editor.UI;
using CommonUI.Editor;

public class MFUISettingPageTip : MFUIFormBase
{
    UERoot mRoot;
    MFUIOptions mMFUIOptions;

    UEScrollPan scrollBar;
    UECanvas templateCanvas;
    /// <summary>
    /// Clones in data order, indexed by OnEnterItem.
    /// </summary>
    List<UECanvas> itemList;

    List<SettingsCsv> data;

    public MFUISettingPageTip(MFUIOptions root)
        : base()
    {
        Init();
        mMFUIOptions = root;
        data = root.GetData(MFUIOptions.MFUIOptionsTab.Tip);
        LoadFile();
        findComponent();
        init();
    }

    public override bool IsFullScreen()
    {
        return true;
    }

    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/shezhi/UI_tishishezhi.gui.xml") as UERoot;
        this.AddChild(mRoot);
    }

    void findComponent()
    {
        scrollBar = mRoot.GetUI("Srp_1") as UEScrollPan;
        templateCanvas = scrollBar.GetUI("type10_01") as UECanvas;
    }



    /// <summary>
    /// Reused by UpdateData. Earlier clones are removed from their parent and the list is cleared
    /// before the rows are rebuilt.
    /// </summary>
    void init()
    {
        mRoot.TouchPassHere = true;
        TouchPassHere = true;

        templateCanvas.Visible = false;

        if (itemList != null)
        {
            foreach (UECanvas c in itemList)
            {
                c.RemoveFromParent(true);
            }
            itemList.Clear();
        }
        else
        {
            itemList = new List<UECanvas>();
        }
        for (int i = 0; i < data.Count; i++)
        {
            SettingsCsv csv = data[i];
            string name = "UnKnown";

            UECanvas item = templateCanvas.Clone() as UECanvas;
            itemList.Add(item);

            if (ItemManager.getInstance.languageMap.ContainsKey(csv.settingTexts))
            {
                name = ItemManager.getInstance.getLanguageText(csv.settingTexts);
            }
            UELabel label = item.GetUI("Txt_text") as UELabel;
            label.Text = name;

            UEToggleButton btn = item.GetUI("Tbtn_checked") as UEToggleButton;

            #region GetValue
            // The toggle stays unselected unless the id parses and has an entry other than Prompt.
            // A parameter string such as "1;2" fails to parse, so the row keeps Prompt.
            PromptEnum value = PromptEnum.Prompt;
            int id;
            if (int.TryParse(csv.settingParas, out id))
            {
                if (mMFUIOptions.mOptionData.NoMorePromptDict.ContainsKey(id))
                {
                    value = mMFUIOptions.mOptionData.NoMorePromptDict[id];
                }
            }
            #endregion

            btn.IsSelect = value != PromptEnum.Prompt;
            // The id string travels on the button for OnToggleChange.
            btn.UserData = csv.settingParas;
            btn.OnTouchBegin = OnToggleChange;
        }
        scrollBar.OnChildEnterBounds = OnEnterItem;
        // The 2 here and the 2 in OnEnterItem's index formula must agree.
        scrollBar.Initialize(templateCanvas.Bounds.width, templateCanvas.Bounds.height, data.Count, 2);
    }

    /// <summary>
    /// Maps cell (gx, gy) to index gy * 2 + gx, so cell (0, 3) is row 6. Cells beyond the clones
    /// return null.
    /// </summary>
    CommonUI.Node.DisplayNode OnEnterItem(int gx, int gy)
    {
        int i = gy * 2 + gx;
        if (data.Count > 0 && i < itemList.Count)
        {
            return itemList[i];
        }
        return null;
    }
    /// <summary>
    /// Writes only when the parameter parses and the id already exists in the dictionary. Refresh
    /// runs in every case.
    /// </summary>
    void OnToggleChange(CommonUI.Node.DisplayNode sender)
    {
        UEToggleButton btn = sender as UEToggleButton;
        string idStr = btn.UserData.ToString();
        bool value = btn.IsSelect;

        int id;
        if (int.TryParse(idStr, out id))
        {
            if (mMFUIOptions.mOptionData.NoMorePromptDict.ContainsKey(id))
            {
                mMFUIOptions.mOptionData.NoMorePromptDict[id] = value ? PromptEnum.Prompt : PromptEnum.Silent;
            }
        }

        mMFUIOptions.Refresh();
    }
    #region PackageItemList

    #endregion
    /// <summary>
    /// Skipped after disposal, because init would hit the references that UnInit cleared.
    /// </summary>
    public void UpdateData()
    {
        if (!IsDispose)
        {
            init();
        }
    }

    #region Dispose
    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }

    public override void UnInit()
    {
        mRoot = null;
        mMFUIOptions = null;
        scrollBar = null;
        templateCanvas = null;
    }

    #endregion
}

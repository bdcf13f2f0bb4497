/*
 * Builds the push notification settings page as a scrolling list of two-column rows, with one
 * clone of a template row for each settings row of the Push tab. Each row's parameter string holds
 * one or more ids separated by ';', and these ids key into the shared NoMorePushDict. A row shows
 * as selected when any of its ids maps to true. Toggling a row writes the new state to every one
 * of its ids already present in the dictionary. The scroll pane pulls rows by grid cell through
 * OnEnterItem, and UpdateData rebuilds all rows from the current dictionary.
 */
using System;
using System.Collections.Generic;
using CommonUI.UI;
using CommonUI.Editor.UI;
using CommonUI.Editor;

public class MFUISettingPagePush : MFUIFormBase
{
    UERoot mRoot;
    MFUIOptions mMFUIOptions;

    UEScrollPan scrollBar;
    UECanvas templateCanvas;
    /// <summary>
    /// Clones created by init, in data order, so a list index equals a data index. OnEnterItem
    /// indexes into this list.
    /// </summary>
    List<UECanvas> itemList;

    List<SettingsCsv> data;

    public MFUISettingPagePush(MFUIOptions root)
        : base()
    {
        Init();
        mMFUIOptions = root;
        data = root.GetData(MFUIOptions.MFUIOptionsTab.Push);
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
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/shezhi/UI_tuisongshezhi.gui.xml") as UERoot;
        this.AddChild(mRoot);
    }

    void findComponent()
    {
        scrollBar = mRoot.GetUI("Srp_1") as UEScrollPan;
        templateCanvas = scrollBar.GetUI("type9_01") as UECanvas;
    }

    

    /// <summary>
    /// Also used by UpdateData to rebuild the page. Clones from an earlier run are removed from
    /// their parent and the list is cleared before new clones are made.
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

            // The template is only a pattern. Each data row gets its own clone.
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
            // value ends true if any listed id maps to true, because the loop stops at the first
            // true and a missing id leaves false. Example: "3;5" with 3 mapped to false and 5
            // mapped to true gives true. Pieces that do not parse as an int are skipped.
            bool value = false;
            string[] ids = csv.settingParas.Split(';');
            for (int j = 0; j < ids.Length; j++)
            {
                int id;
                if (int.TryParse(ids[j], out id))
                {
                    if (mMFUIOptions.mOptionData.NoMorePushDict.TryGetValue(id, out value))
                    {
                        if (value == true)
                        {
                            break;
                        }
                    }
                }
            }
            #endregion

            btn.IsSelect = value;
            // The raw parameter string travels on the button so that OnToggleChange can recover
            // the same ids.
            btn.UserData = csv.settingParas;
            btn.OnTouchBegin = OnToggleChange;
        }
        scrollBar.OnChildEnterBounds = OnEnterItem;
        // The 2 here and the 2 in OnEnterItem's gy * 2 + gx must agree.
        scrollBar.Initialize(templateCanvas.Bounds.width, templateCanvas.Bounds.height, data.Count, 2);
    }

    /// <summary>
    /// Maps a grid cell to a row at index gy * 2 + gx, so cell (1, 2) is row 5. Cells past the last
    /// clone, or any cell when data is empty, return null.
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
    /// Updates only ids already present in NoMorePushDict, so a row never adds keys. Non-numeric
    /// pieces are ignored, and Refresh runs even when nothing changed.
    /// </summary>
    void OnToggleChange(CommonUI.Node.DisplayNode sender)
    {
        UEToggleButton btn = sender as UEToggleButton;
        string idStr = btn.UserData.ToString();
        bool value = btn.IsSelect;

        string[] ids = idStr.Split(';');
        for (int i = 0; i < ids.Length; i++)
        {
            int id;
            if (int.TryParse(ids[i], out id))
            {
                if (mMFUIOptions.mOptionData.NoMorePushDict.ContainsKey(id))
                {
                    mMFUIOptions.mOptionData.NoMorePushDict[id] = value;
                }
            }
        }
        mMFUIOptions.Refresh();
    }
    #region PackageItemList

    #endregion
    /// <summary>
    /// Skipped after disposal, when UnInit has already cleared the layout references that init
    /// uses.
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

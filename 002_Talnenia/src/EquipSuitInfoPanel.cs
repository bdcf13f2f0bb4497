/*
 * Fills a suit tooltip laid out from a UI file with up to six part labels and a block of attribute
 * rows. It has two paths. SetSuitInfo takes prepared lists, clones a template canvas once per
 * attribute, stacks the clones and grows the background to fit. SetEquipItem instead asks
 * SuitDataSystem for suit data and fills the fixed shuxing canvases in the SuitDataDone callback,
 * enabling parts and attributes that are active in character mode. Init records two Y anchors that
 * SetPropSize chooses between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talnenia.Net;
using System.Xml;
using UnityEngine;
using CommonUI.Display.Text;
using CommonLang.Xml;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Action;
using CommonUI.Display;

public class EquipSuitInfoPanel : MFUIFormBase
{
    private UERoot mRoot;

    /// <summary>
    /// True only when SetEquipItem receives source 1, and it gates every active-state lookup.
    /// </summary>
    private bool mIsCharacter;

    /// <summary>
    /// Fetched only in character mode. While it is null, GetActiveState returns false and
    /// SetActiveProp does nothing.
    /// </summary>
    private SuitActiveData mSuitActiveInfo;

    private float equipPosY;

    private float dressPosY;
    public string mName;
    public EquipSuitInfoPanel()
    {
        TouchStopHere = false;
        LoadFile();
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    private void LoadFile()
    {
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/taozhuangtips.gui.xml") as CommonUI.Editor.UI.UERoot;
        mRoot.TouchPassHere = true;
        TouchPassHere = true;
        Bounds = new CommonUI.Gemo.Rectangle2D(0,0, mRoot.Width, mRoot.Height);
        Init();
        AddChild(mRoot);
    }

    public override void Init()
    {
         // dressPosY is the bottom edge of label buwei4, and equipPosY is the layout Y of the
         // attribute canvas.
         UELabel label = mRoot.GetUI("buwei4") as UELabel;
         dressPosY = label.Y + label.Height;
        equipPosY = (mRoot.GetUI("taozhuangshuxing")).Y;
    }

    private void HidePart()
    {
        // Labels buwei1 to buwei6 are hidden and disabled. The entry methods show only the ones
        // they fill.
        for (int i = 1; i <= 6; i++)
        {
            mRoot.GetUI("buwei" + i).Disable = true;
            mRoot.GetUI("buwei" + i).Visible = false;
        }

    }
    /// <summary>
    /// ClonePropCvs must run before ShowSuitAttrName, because it creates the Prop0..PropN-1
    /// canvases that ShowSuitAttrName looks up.
    /// </summary>
    public void SetSuitInfo(string name, List<EquipItem.EquipGroupUI> groupStrList, List<EquipItem.EquipGroupUI> attrStrList)
    {
        HidePart();
        SetSuitName(name);
        ShowSuitPartsName(groupStrList);
        ClonePropCvs(attrStrList.Count);
        // With more than four parts the attribute block starts at equipPosY. With four or fewer it
        // starts just under buwei4, so three parts use dressPosY.
        SetPropSize(groupStrList.Count);
        ShowSuitAttrName(attrStrList);
    }

    private void ShowSuitPartsName(List<EquipItem.EquipGroupUI> groupStrList)
    {
        // Entry i fills label buwei(i+1), so the list may hold at most six entries.
        for (int i = 0; i < groupStrList.Count; i++)
        {
            UELabel label = mRoot.GetUI("buwei" + (i + 1)) as UELabel;
            label.Text = groupStrList[i].name;
            label.Disable = !groupStrList[i].status;
            label.Visible = true;
        }
    }
    private void ShowSuitAttrName(List<EquipItem.EquipGroupUI> attrStrList)
    {
        // Rows are stacked at running offsets. Row heights 40 and 60 put Prop0 at 0 and Prop1 at
        // 40 and make the parent canvas 100 high.
        float currentHeight = 0;
        float canvasCurrentHeight = 0;
        UECanvas propCvs = mRoot.GetUI("taozhuangshuxing") as UECanvas;
        for (int i = 0; i < attrStrList.Count; i++)
        {
            UECanvas cvs = propCvs.GetUI("Prop" + i) as UECanvas;
            cvs.Visible = true;
            cvs.Disable = !attrStrList[i].status;
            UELabel title = cvs.GetUI("taozhuangxiaoguo2") as UELabel;
            title.Text = attrStrList[i].title;
            UETextBoxHtml text = cvs.GetUI("taozhuagnshuxing2") as UETextBoxHtml;
            RichTextHtml richText=new RichTextHtml(text);
            richText.SetHtmlRichText(attrStrList[i].name, String.Empty, string.Empty, String.Empty, false);
            text.Disable = !attrStrList[i].status;
            // A row's height is its text's top plus the rendered content height.
            cvs.setSize(cvs.Width, text.Y + text.RichTextLayer.ContentHeight);
            cvs.SetLocation(cvs.X, currentHeight);
            currentHeight += cvs.Height;
            canvasCurrentHeight += cvs.Height;
            propCvs.setSize(cvs.Width, canvasCurrentHeight);
        }

        UECanvas cvsBg = mRoot.GetUI("waikuang") as UECanvas;
        // The background ends 30 below the bottom of the attribute block.
        cvsBg.setSize(cvsBg.Width, propCvs.Y + propCvs.Height + 30);
    }

    private void SetSuitName(string name)
    {
        UELabel suitName = mRoot.GetUI("taozhuangming") as UELabel;
        suitName.Text = name;
    }

    private void SetPropSize(int count)
    {
        UECanvas canvas = mRoot.GetUI("taozhuangshuxing") as UECanvas;
        if (count > 4)
        {
            canvas.SetLocation(canvas.X, equipPosY);
        }
        else
        {
            canvas.SetLocation(canvas.X, dressPosY);
        }
    }
    private void ClonePropCvs(int count)
    {
        UECanvas canvas = mRoot.GetUI("taozhuangshuxing") as UECanvas;
        // Earlier clones are removed first, and the hidden template shuxing1 is then copied once
        // per attribute.
        canvas.RemoveAllChildren(true);
        UECanvas cvs = mRoot.GetUI("shuxing1") as UECanvas;
        cvs.Visible = false;
        for (int i = 0; i < count; i++)
        {
            UECanvas newCvs = cvs.Clone() as UECanvas;
            newCvs.Visible = false;
            newCvs.EditName = "Prop" + i;
            canvas.AddChild(newCvs);
        }
    }

    /// <summary>
    /// The result arrives through SuitDataDone, which reads mIsCharacter when it runs, so another
    /// call before it completes changes the mode it uses.
    /// </summary>
    public void SetEquipItem(GEquipItem equip, byte source)
    {
        mIsCharacter = false;
        if (source == 1) mIsCharacter = true;
        SuitDataSystem suitDataSys = GameSystem.GetGameSystem<SuitDataSystem>();
        suitDataSys.GetGSuitItem(equip.suitId, source, SuitDataDone);
    }

    /// <summary>
    /// Init runs again before filling, and active data is fetched only in character mode.
    /// </summary>
    private void SuitDataDone(GSuitItem item)
    {
        Init();
        if (mIsCharacter)
        {
            SuitDataSystem suitDataSys = GameSystem.GetGameSystem<SuitDataSystem>();
            mSuitActiveInfo = suitDataSys.GetActiveDataById(item.id);
        }
        SetSuitTalentName(item.talent, item.talentName);
        SetSuitName(item.name);
        SetSuitPartName(item.partList, mIsCharacter);
        SetSuitProp(item.propList, mIsCharacter);
    }

    private void SetSuitTalentName(byte talent, string name)
    {
    }
    /// <summary>
    /// A label is enabled only when active mode is on and its part id is in the active list.
    /// Otherwise its Disable state is left as it was.
    /// </summary>
    private void SetSuitPartName(List<SuitBaseInfo> info, bool isActive)
    {
        for (int i = 0; i < info.Count; i++)
        {
            UELabel label = mRoot.GetUI("buwei" + (i + 1)) as UELabel;
            label.Text = info[i].partName;
            label.Visible = true;
            if (isActive && GetActiveState(info[i].partId))
            {
                label.Disable = false;
            }
        }
    }

    /// <summary>
    /// Entry i fills canvas shuxing(i+1) with its propDesc XML decoded into an attributed string.
    /// The canvas is then resized to the text.
    /// </summary>
    private void SetSuitProp(List<SuitPropInfo> info, bool isActive)
    {
        for (int i = 0; i < info.Count; i++)
        {
            UECanvas propCvs = mRoot.GetUI("shuxing" + (i + 1)) as UECanvas;
            UETextBoxHtml text = propCvs.GetUI("taozhuagnshuxing2") as UETextBoxHtml;
         text.Visible = true;

            AttributedString str = new AttributedString();
            
            XmlDocument xmlDoc = XmlUtil.FromString(info[i].propDesc);
            str.Append(UIEditor.Instance.DecodeAttributedString(xmlDoc));
            text.RichTextLayer.SetAnchor(CommonUI.Display.Text.RichTextAnchor.CENTER_VERTICAL);
            text.RichTextLayer.SetString(str);
            propCvs.setSize(propCvs.Width, text.Y + text.RichTextLayer.ContentHeight);
        }

        if (isActive)
        {
            SetActiveProp();
        }
    }
    /// <summary>
    /// The thresholds 2, 4 and 6 active parts enable shuxing1, 2 and 3, so activeNum 5 enables the
    /// first two.
    /// </summary>
    private void SetActiveProp()
    {
        if (mSuitActiveInfo == null) return;
        if (mSuitActiveInfo.activeNum >= 2)
        {
            mRoot.GetUI("shuxing1").Disable = false;
        }
        if (mSuitActiveInfo.activeNum >= 4)
        {
            mRoot.GetUI("shuxing2").Disable = false;
        }
        if (mSuitActiveInfo.activeNum >= 6)
        {
            mRoot.GetUI("shuxing3").Disable = false;
        }
    }

    /// <summary>
    /// Linear search of the active part ids.
    /// </summary>
    private bool GetActiveState(int id)
    {
        if (mSuitActiveInfo == null) return false;
        for (int i = 0; i < mSuitActiveInfo.partId.Count; i++)
        {
            if (mSuitActiveInfo.partId[i] == id) return true;
        }
        return false;
    }

    /// <summary>
    /// Hides the text of the three shuxing canvases and all six part labels.
    /// </summary>
    private void ClearSuitUIInfo()
    {
        for (int i = 1; i <= 3; i++)
        {
            UECanvas propCvs = mRoot.GetUI("shuxing" + i) as UECanvas;
            UETextBoxHtml text = propCvs.GetUI("taozhuagnshuxing2") as UETextBoxHtml;
            text.Visible = false;
        }
        for (int i = 1; i <= 6; i++)
        {
            UELabel label = mRoot.GetUI("buwei" + i) as UELabel;
            label.Visible = false;
        }
    }
}

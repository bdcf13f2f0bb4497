/*
 * Builds a reward preview popup from its own layout. ShowItem clones a hidden row template once
 * for each entry of an item id to count map, stacks the clones in Cvs_preview and resizes it,
 * while SetRewardDesc fills the html description. The caller attaches this form and positions the
 * canvas returned by GetShow. Clones are tracked in mCloneItemList so each ShowItem call and
 * Dispose remove the previous ones.
 */
using System.Collections.Generic;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.Action;
using UnityEngine;

//宝箱物品预览
public class MFUITreasureRewardTips : MFUIFormBase
{
    private const string ROOT = "/ui_edit/xml/huoyuedu/huoyuedu1.gui.xml";
    private const string CANVAS = "Cvs_preview";
    private const float SCALE = 0.56f;

    private UERoot mRoot;
    private UECanvas mCanvas;
    private UETextBoxHtml mRewardDescTextBox;
    private UECanvas mRewardCas;

    private List<UECanvas> mCloneItemList=new List<UECanvas>();
    static int ITEMCOUNT = 3;

    #region public
    public MFUITreasureRewardTips()
    {
        LoadFile();
    }

	public override bool IsDynamicUI()
	{
		return true;
	}

    public void Dispose()
    {
        ClearCloneCas();
        base.Dispose();
    }

    #endregion

    #region ui
    //只是提示面板
    private void LoadFile()
    {
		mRoot = (UERoot)UIEditor.Instance.CreateFromFile(ROOT);
        this.AddChild(mRoot);
        mCanvas = mRoot.GetUI(CANVAS) as UECanvas;

        FindCompment();
    }

    private void FindCompment()
    {
        mRewardDescTextBox = mRoot.GetUI("Txt_mincheng") as UETextBoxHtml;

        mRewardCas = mRoot.GetUI("cvs_waikuang") as UECanvas;
        // cvs_waikuang is only the template for rows, so it stays hidden.
        mRewardCas.Visible = false;
    }

    public void SetRewardDesc(string desc)
    {
        // The shared rich text helper is pointed at this text box before the text is set.
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(mRewardDescTextBox);
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(desc);
    }

    public void ClearCloneCas()
    {
        if(mCloneItemList.Count == 0)
        {
            return;
        }
        foreach (var cas in mCloneItemList)
        {
            UECanvas tmpCas = cas;
            tmpCas.RemoveFromParent(false);
            tmpCas.Dispose();
            tmpCas = null;
        }
        mCloneItemList.Clear();
    }

    public void ShowItem(Dictionary<int, int> itemDict)
    {
        ClearCloneCas();

        int i = 0;
        foreach (var id in itemDict)
        {
            UECanvas cas = mRewardCas.Clone() as UECanvas;
            cas.Visible = true;

            // An unknown item id still gets a row with an empty name and its count, but no MFItem
            // icon.
            ItemBase item = ItemManager.getInstance.getItem(id.Key);
            mCloneItemList.Add(cas);
            

            UELabel name = cas.GetUI("lab_daojumingcheng") as UELabel;
            name.Text = item != null ? item.getItemNameLang() : string.Empty;

            UELabel descrip = cas.GetUI("lab_daojushuliang") as UELabel;
            descrip.Text = "×" + id.Value;

            UECanvas tmp = cas.GetUI("Cvs_item1") as UECanvas;
            if(item != null)
            {
                MFItem mfItem = new MFItem(item);
                mfItem.ScaleX = SCALE;
                mfItem.ScaleY = SCALE;
                // Clears whatever the template copy held before adding the scaled icon.
                tmp.RemoveAllChildren(true);
                tmp.AddChild(mfItem);
            }

            float lastLoy = cas.Y + i * cas.Height;

            cas.SetLocation(cas.X, lastLoy);
            mCanvas.AddChild(cas);
            i++;
        }

        // The height is 32 plus one template height per row, so three 40-pixel rows give 152.
        mCanvas.setSize(mCanvas.Width, 32 + i * mRewardCas.Height);
    }
    #endregion

    public UECanvas GetShow()
    {
        return mCanvas;
    }
}

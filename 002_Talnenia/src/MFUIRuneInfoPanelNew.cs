/*
 * Item-info popup for rune items that builds on the base item panel and loads its own layout file.
 * After the base fills the common fields, it writes the first rune property into an extra effect
 * label, formatted by the property's type.
 */
using CommonUI;
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Sound;
using CommonUI.UI;
public class MFUIRuneInfoPanelNew : MFUIItemInfoPanelNew
{

    UELabel mLbXQXG;				//效果

    public MFUIRuneInfoPanelNew()
    {
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_RuneInfo_New;
    }

    protected override void LoadFile()
    {
        this.Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);

        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/UI_fwxx.gui.xml");

        mRoot.X = this.Bounds.width * 0.5f;
        mRoot.Y = this.Bounds.height * 0.5f;

        mRoot.setSize(1, 1);

        this.AddChild(mRoot);

        Init();
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    protected override void FindCompment()
    {
        base.FindCompment();

        mLbXQXG = mRoot.GetUI("xqxg") as UELabel;
    }

    public override void Dispose()
    {
        mLbXQXG = null;

        base.Dispose();
    }

    public override void SetInfo(GoodItemBase itemInfo)
    {
        base.SetInfo(itemInfo);

        if (itemInfo is GRuneItem)
        {
            GRuneItem runeInfo = itemInfo as GRuneItem;
            // Only the first property is shown; for a non-rune item or an empty list, the label
            // keeps whatever text it had.
            if (runeInfo.propList.Count >0 )
            {                
                Talnenia.Net.Prop prop = runeInfo.propList[0];                										
				// The string for the property type is used as a format, with the value substituted
				// for its first placeholder.
				string strProp = TextConstant.RunePropTypeToString(prop.propKey);
				mLbXQXG.Text = string.Format(strProp, prop.propValue);
            }
        }
    }
}

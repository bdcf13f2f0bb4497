/*
 * Shows a mount skill tooltip from its own GUI XML layout. The constructor stores the skill name,
 * level and HTML description, then LoadFile builds the layout and finds the labels, and Init
 * writes the stored text into them. Because Init reads the fields, they are assigned before both
 * calls.
 */
using CommonUI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;

public class MFUIMountSkillDetail : MFUIFormBase
{
    UERoot mRoot;
    UELabel lskillName;
    UELabel lskillLv;
    UETextBoxHtml ldesc;

    string skillName;
    string skillLevel;
    string skillDesc;

    public MFUIMountSkillDetail(string _skillName, string _skillLevel, string _skillDesc)
    {
        skillName = _skillName;
        skillLevel = _skillLevel;
        skillDesc = _skillDesc;

        LoadFile();
        Init();
    }

    public float GetHeight()
    {
        // Reports the loaded layout root's height.
        return mRoot.Height;
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return true;
    }

    void LoadFile()
    {
        TouchStopHere = false;
        TouchPassHere = true;

        mRoot = (UIEditor.Instance.CreateFromFile("/ui_edit/xml/mount/UI_mounttips.gui.xml")) as UERoot;
        AddChild(mRoot);
        // Moves the root left by its own width, so it sits entirely to the left of this form's
        // origin.
        mRoot.X = -mRoot.Width;

        lskillName = mRoot.GetUI("lab_mountSkillName") as UELabel;
        lskillLv = mRoot.GetUI("lab_mountSkillLv") as UELabel;
        ldesc = mRoot.GetUI("tbh_mountSkillDesc") as UETextBoxHtml;

    }

    public override void Init()
    {
        lskillName.Text = skillName;
        lskillLv.Text = skillLevel;

        // The description is rendered as HTML rich text into the text box, with empty strings
        // passed for the other text arguments.
        RichTextHtml richText = new RichTextHtml(ldesc);
        richText.SetHtmlRichText(skillDesc, string.Empty, string.Empty, string.Empty, false);
    }
}

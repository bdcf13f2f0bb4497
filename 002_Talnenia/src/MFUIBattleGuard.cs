/*
 * Builds a battle overlay from a UI XML layout, lets touches pass through it, shifts its monster
 * canvas by the stage offset, and provides setters that write wave and remaining-enemy counts into
 * two labels.
 */
using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Editor.UI;

public class MFUIBattleGuard : MFUIFormBase
{
    UERoot mRoot;
    public MFUIBattleGuard()
    {
        LoadFile();
    }
    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhandou/UI_wujin.gui.xml") as UERoot;
        AddChild(mRoot);
        Init();        
    }
    public override void Dispose()
    {
        base.Dispose();
    }

    public override void Init()
    {
        mRoot.TouchPassHere = true;
        TouchPassHere = true;

        UECanvas canvas = mRoot.GetUI("Cvs_monster") as UECanvas;
        // The canvas moves by subtracting the stage offset on each axis, e.g. X of 100 with an
        // offset of 20 becomes 80.
        canvas.X -= MFUISystem.UIStage.StageOffsetX;
        canvas.Y -= MFUISystem.UIStage.StageOffsetY;
    }

    public void SetWaveNum(int num)
    {
        UELabel label = mRoot.GetUI("number_dangqian") as UELabel;
        // The total is fixed in the text, so 3 is shown as "3/15".
        label.Text = num + "/15";
    }

    public void SetEnemyNum(int num)
    {
        UELabel label = mRoot.GetUI("number_shengyu") as UELabel;
        label.Text = num.ToString();
    }
}

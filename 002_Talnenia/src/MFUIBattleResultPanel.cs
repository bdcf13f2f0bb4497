/*
 * Base for battle result panels: the constructor fetches the battle result system, and Init passes
 * the panel to its InitUI.
 */
using CommonUI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI.UI;

public abstract class MFUIBattleResultPanel : MaskScreenUI {

    public BattleResultEnum.BattleResultType SelectType;

    protected BattleResultSystem mSysyem;

    protected UERoot mRoot;

    public MFUIBattleResultPanel()
        : base()
    {
        mSysyem = GameSystem.GetGameSystem<BattleResultSystem>();
    }

    public override void Init()
    {
        mSysyem.InitUI(this);
    }
}

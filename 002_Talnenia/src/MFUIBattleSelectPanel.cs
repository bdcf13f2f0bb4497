/*
 * Base for battle select panels: the constructor fetches the shared BattleSelectSystem into
 * mSysyem, and Init registers the panel with it, while subclasses fill mRoot.
 */
using UnityEngine;
using CommonUI;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Action;
using CommonUI.Gemo;
using static MFUISystem;
using CommonUI.Editor.UI;
using CommonUI.Editor;

public abstract class MFUIBattleSelectPanel : MaskScreenUI
{
    public BattleSelectEnum.BattleSelectType SelectType;
    protected BattleSelectSystem mSysyem;

    protected UERoot mRoot;

    public MFUIBattleSelectPanel()
    {
        mSysyem = GameSystem.GetGameSystem<BattleSelectSystem>();
    }

    public override void Init()
    {
        mSysyem.InitUI(this);
    }
}

/*
 * Empty class holding only a constructor that does nothing.
 */
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;

public class MFUIBattleCC
{
    public MFUIBattleCC()
    { 
    }
}

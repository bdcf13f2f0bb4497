using CommonUI.Action;
using CommonUI.Animation;
using CommonUI.Editor;
using CommonUI.Editor.Sprite;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Particle;
using CommonUI.UI;
using Mogo.Util;
using CommonTools.Mono;

/// <summary>
/// An empty class with only a default constructor and no members.
/// </summary>
public class MFUIBattleCC
{
    public MFUIBattleCC()
    { 
    }
}

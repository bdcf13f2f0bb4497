/// <summary>
/// Base for function panels; its flags default to a disabled but visible HUD, hidden other players
/// and a visible 3D scene.
/// </summary>
public abstract class MFUIFormBaseFun : MFUIFormBase
{
    protected MFUIFormBaseFun() { }

    public virtual bool IsHideHud()
    {
        return false;
    }

    public virtual bool IsDisableHud()
    {
        return true;
    }

    public virtual bool IsHideOtherPlayers()//控制其他玩家（自己除外）
    {
        return true;
    }

    public virtual bool IsHide3DScene()
    {
        return false;
    }
}

/// <summary>
/// Base for HUD panels; OnNotify receives four HUD and scene visibility flags.
/// </summary>
public abstract class MFUIFormBaseHud : MFUIFormBase
{
    protected MFUIFormBaseHud() { }

    public virtual void OnNotify(bool hidehud,bool diablehud,bool hideotherplayer,bool hide3dscene)
    {

    }

}

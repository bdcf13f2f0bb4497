/*
 * Hosts the layer that holds all name plates, together with a hidden template canvas. Init shifts
 * the layer by the stage offset, and GetPlayerCanvas hands out clones of the template that live in
 * that layer.
 */
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Display;

public class MFUIMainCityCellUI : MFUIFormBase
{

    #region UI

    //CellUI
    private CommonUI.Editor.UI.UECanvas CanHUDName;
    private CommonUI.Editor.UI.UECanvas CanNameInfo;
    #endregion

    public MFUIMainCityCellUI(
        CommonUI.Editor.UI.UECanvas celluilayer, 
        CommonUI.Editor.UI.UECanvas celluitemplate)
    {
        CanHUDName = celluilayer;
        CanHUDName.TouchPassHere = true;

        CanNameInfo = celluitemplate;
        // The template itself is never shown; it only serves as the source for clones.
        CanNameInfo.Visible = false;
    }


    public override void Init()
    {
        TouchPassHere = true;

        // The shift is additive, so every Init call moves the layer by the offset again.
        CanHUDName.X += MFUISystem.UIStage.StageOffsetX;
        CanHUDName.Y += MFUISystem.UIStage.StageOffsetY;
   }

    public override void UnInit()
    {
 
    }

    public override void Dispose()
    {
        base.Dispose();
    }


    public CommonUI.Editor.UI.UECanvas GetPlayerCanvas()
    {
        // Each call makes a new clone owned by the caller. It starts hidden and parked far
        // off-screen until CellUIMono positions it and a name makes it visible.
        CommonUI.Editor.UI.UECanvas can = CanNameInfo.Clone() as CommonUI.Editor.UI.UECanvas;
        CanHUDName.AddChild(can);
        can.Visible = false;
        can.X = 10000;
        can.Y = 10000;
        can.TouchPassHere = true;
        return can;
    }

    public CommonUI.Editor.UI.UECanvas GetCanHUDName()
    {
        return CanHUDName;
    }
}

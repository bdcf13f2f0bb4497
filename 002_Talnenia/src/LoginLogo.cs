/*
 * A logo screen view that only supplies its UI ID; its appear, disappear and destroy hooks add
 * nothing to the base behaviour.
 */
using UnityEngine;

public class LoginLogo : BaseUI
{
    public LoginLogo()
    {
    }

    public override uint GetID()
    {
        return 458752u; //UI ID
    }

    protected override void ViewDidAppear()
    {
    }

    protected override void ViewWillDisappear()
    {
    }

    protected override void MFOnDestroy()
    {
        base.MFOnDestroy();
    }
}

/*
 * Concrete IOSSDK whose IsHaveUI always reports that it has no UI.
 */
using System;

public class GameCenterSDK : IOSSDK
{

    override public bool IsHaveUI()
    {
        return false;
    }

    override public void ActiveUI()
    {
        throw new NotImplementedException();
    }
}

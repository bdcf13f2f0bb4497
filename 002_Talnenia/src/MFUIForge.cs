/*
 * Subclasses the equipment form without adding any members of its own.
 */
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Gemo;

public class MFUIForge : MFUIEquipment
{
    
    
    public MFUIForge()
    {
       
    }
}

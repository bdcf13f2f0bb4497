/*
 * Lazily created shared access point that forwards stage-panel requests to the MFUIStageForm last
 * passed to SetForm. Each forwarding method first checks that a form is set. If none is, it
 * returns null or does nothing, so callers must handle a null layer before SetForm runs.
 */
using System;
using CommonUI.Events;
using UnityEngine;
using CommonUI.Editor.UI;
using CommonUI.Node;

/// <summary>
/// MFUIStageHUD
/// MFramework
/// </summary>
public class MFUIStageHUD 
{
    #region Fields

    private static MFUIStageHUD _self = null;

    private MFUIStageForm mForm = null;

    #endregion
    
    #region Func

    public MFUIStageHUD()
    {
    }

    public static MFUIStageHUD Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new MFUIStageHUD();
            }
            return _self;
        }
    }

    public void SetForm(MFUIStageForm form)
    {
        // A later call replaces the earlier form; passing null turns every forward back into a
        // no-op.
        mForm = form;    
    }

    public UECanvas GetShowLayer()
    {
        if (mForm == null)
        {
            return null;
        }
        return mForm.GetShowLayer();   
    }


    /// <summary>
    /// This only reads the group layer from the form; nothing is assigned.
    /// </summary>
    public UECanvas SetGroupLayer()
    {
        if (mForm == null)
        {
            return null;
        }
        return mForm.GetGroupLayer();
    }

    public UECanvas SetTaskLayer()
    {
        if (mForm == null)
        {
            return null;
        }
        return mForm.GetTaskLayer();
    }

    public void SetStagePanel(MFUIStageFormL.STAGEPANEL type)
    {
        if (mForm == null)
        {
            return;
        }
        mForm.ShowStagePanel(type);
    }

    public void OpenTaskLayer()
    {
        if (mForm == null)
        {
            return;
        }
        mForm.OpenTaskLayer();
    }

    #endregion
}

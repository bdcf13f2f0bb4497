/*
 * Hosts a UETextBoxHtml child and sizes itself to that box's laid-out text. FillData runs the
 * attributed strings through the shared RichTextHtml instance, then copies the content size into
 * Bounds. Setting IsDirty makes the next Update call the layer's non-public ResetChars once.
 */
using System.CodeDom;
using System.Collections.Generic;
using System.Reflection;
using CommonUI.Editor.UI;
using CommonUI.Editor;
using CommonUI.Node;
using UnityEngine;
using CommonUI.Gemo;
using CommonUI.UI;
using System;
using Talnenia;
using CommonUI.Display.Text;
public class MFUIRichElement : DisplayNode
{
    public MFUIRichElement()
        : base(string.Empty)
    {
        TouchPassHere = true;
        LoadFile();
    }
    public bool IsDirty;
    public UETextBoxHtml SelfContent
    {
        get;
        private set;
    }
    /// <summary>
    /// Layout width handed to SetAttributedString on every FillData call; it is fixed at 810 and
    /// has no setter.
    /// </summary>
    int width = 810;
    private void LoadFile()
    {
        FindCompment();
    }

    private void FindCompment()
    {
        SelfContent = new UETextBoxHtml();
        AddChild(SelfContent);
    }

    protected override void Update(float delatTime)
    {
        if (IsDirty)
        {
            // The flag is cleared before the call, so one dirty mark causes exactly one reset.
            IsDirty = false;
            Type type = typeof(RichTextLayer);
            MethodInfo methodUpdateMethod = type.GetMethod("ResetChars", BindingFlags.Instance | BindingFlags.NonPublic);
            methodUpdateMethod.Invoke(SelfContent.RichTextLayer, null);
        }
        base.Update(delatTime);
    }
    public void FillData(List<AttributedString> attrList)
    {
        // The shared instance is pointed at this box first, so the SetAttributedString call that
        // follows fills SelfContent.
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(SelfContent);
        RichTextHtml.RichTextHtmlInstents.SetAttributedString(attrList,width);
        // When the box has no Bounds, this node falls back to a 1x1 rectangle.
        if (SelfContent.Bounds != null)
        {
            Bounds = new Rectangle2D(SelfContent.RichTextLayer.ContentWidth, SelfContent.RichTextLayer.ContentHeight);
        }
        else
        {
            Bounds = new Rectangle2D(1, 1);
        }
   
    }
    public override void Dispose()
    {
        SelfContent = null;
        base.Dispose();
    }
    
}

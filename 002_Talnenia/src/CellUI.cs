/*
 * Keeps one head-up name plate in order: a name label, a title image box and a VIP image box, all
 * found inside a canvas cloned from a template. Assigning label looks up those three children and
 * hides the two image boxes, so it must happen before any Update call. UpdateName, UpdateTitle and
 * UpdateVip each return early when the value equals the last one cached, then restyle their
 * element and re-place the name and VIP icon around the title's horizontal centre. The Visible
 * setter only toggles parts that have received content, and Dispose detaches the canvas and drops
 * every reference.
 */
using System;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Display;
using CommonUI.Layout;
using CommonUI.Cell.Game;

public class CellUI
{

    public CellUI()
    {

    }

    public void Dispose()
    {
        // Dispose may run before label was ever assigned, so removal is skipped when no canvas is
        // held.
        if (_label != null)
        {
            _label.RemoveFromParent(true);
        }
        _label = null;
        _name = null;
        _title = null;
        mMeta = null;
    }

    CommonUI.Editor.UI.UECanvas _label;
    public CommonUI.Editor.UI.UECanvas label
    {
        get { return _label; }
        set
        {
            _label = value;
            // The template must contain a label named "name" and image boxes named "chenghao" and
            // "vip"; an `as` cast that fails yields null and the Visible assignments below would
            // then throw.
            _name = _label.GetUI("name") as CommonUI.Editor.UI.UELabel;
            _title = _label.GetUI("chenghao") as CommonUI.Editor.UI.UEImageBox;
            _title.Visible = false;
            _vip = _label.GetUI("vip") as CommonUI.Editor.UI.UEImageBox;
            _vip.Visible = false;
        }
    }

    string sName;
    CommonUI.Editor.UI.UELabel _name;
    public void UpdateName(string curname ,uint rgba , int size = 20)
    {
        // The cache compares text only, so a call with the same text but a new colour or font size
        // changes nothing.
        if (sName == curname)
        {
            return;
        }

        _name.Text = curname;
        _name.SetTextColor(rgba);

        _name.SetFontSize(size);
        // The label is resized to its text's content width so that the centring below uses the
        // real text width.
        _name.setSize(_name.GetContentWidth(), _name.Height);

        // Centres the name under the title and puts the VIP icon flush to its left: title X 100,
        // width 80 gives a centre of 140; a name 60 wide gets X 110, and a VIP icon 20 wide gets X
        // 90.
        _name.X = _title.X + _title.Width / 2 - _name.Width / 2;
        _vip.X = _name.X - _vip.Width;
        sName = curname;
    }


    string sTitle;
    CommonUI.Editor.UI.UEImageBox _title;

    /// <summary>
    /// A null or empty title still reaches CreateMeta, which clears the box's layout, and it is
    /// cached so that Visible keeps the title box hidden.
    /// </summary>
    public void UpdateTitle(string curtitel)
    {
        if (sTitle == curtitel)
        {
            return;
        }

        CreateMeta(curtitel, _title);
        sTitle = curtitel;
    }

    private CSpriteMeta mMeta;
    private CommonUI.Display.Image GetTitleImg(string pngname)
    {
        if (String.IsNullOrEmpty(pngname))
        {
            return null;
        }
        CommonUI.Display.Image img = MFUICommon.CreateImage(pngname, "/static/chenghaoname/", ".png");
        return img;
    }

    // 支持动态图
    private void CreateMeta(string pngname, CommonUI.Editor.UI.UEImageBox img)
    {
        // The layout is cleared before any early return, so an empty or unloadable title leaves
        // the box blank rather than showing the previous title.
        img.Layout = null;
        if (String.IsNullOrEmpty(pngname))
        {
            return;
        }

        if (mMeta != null)
        {
            mMeta = null;
        }

        // Each title is an animated sprite read from its own folder under
        // /static/chenghao/<name>/output/; when no meta loads the box keeps the cleared layout.
        CSpriteMeta meta = MFUICommon.CreateCSpriteMeta(pngname, "/static/chenghao/" + pngname + "/output/", pngname);
        if (meta == null)
        {
            return;
        }
        UILayout ms = new UILayout(UILayoutStyle.Style.Raw);
        ms.InitFromSprite(UILayoutStyle.Style.Raw_ReplaceCenter, meta, 0);
        img.Layout = ms;
    }

    string sVip = string.Empty;
    CommonUI.Editor.UI.UEImageBox _vip;
    private int mVip = -1;

    public void UpdateVip(int viplevel)
    {
        // Levels of zero or below are ignored, so mVip stays -1 and Visible never shows the VIP
        // box.
        if (viplevel <= 0)
            return;

        if (mVip == viplevel)
        {
            return;
        }

        mVip = viplevel;

        // Single-digit levels are zero-padded: level 7 gives "img_vn_07", level 12 gives
        // "img_vn_12", and level 100 gives "img_vn_100".
        if (viplevel < 10)
        {
            sVip = "img_vn_0" + viplevel;
        }
        else
        {
            sVip = "img_vn_" + viplevel;
        }

        CommonUI.Display.Image img = this.GetVipImg(sVip);
        _vip.SetImage(img, null);
        // The box is sized to the image and then re-anchored to the left of the name's current X;
        // a later UpdateName re-anchors it again.
        _vip.setSize(img.Width, img.Height);
        _vip.X = _name.X - _vip.Width;
 
    }

    private CommonUI.Display.Image GetVipImg(string pngname)
    {
        if (String.IsNullOrEmpty(pngname))
        {
            return null;
        }
        CommonUI.Display.Image img = MFUICommon.CreateImage(pngname, "/static/", ".png");
        return img;
    }

    /// <summary>
    /// Write-only: parts that never received content keep the hidden state set in the label setter.
    /// </summary>
    public bool Visible
    {
        set
        {
            if (!String.IsNullOrEmpty(sName))
            {
                _label.Visible = value;
            }

            if (!String.IsNullOrEmpty(sTitle))
            {
                _title.Visible = value;
            }

            if (mVip > 0)
            {
                _vip.Visible = value;
            }
        }
    }
}

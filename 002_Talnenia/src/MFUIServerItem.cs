/*
 * Fills one row of a server list from a template canvas: a status icon, a name label, an optional
 * "new" tag and an enter button. The template-only Init blanks the row. The full Init fills it and
 * stores the server id and state that the click handler later reads. A click refuses maintenance
 * states with a tip. Otherwise it records the id in the login data and leaves registration for the
 * game.
 */
using UnityEngine;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Display;

public class  MFUIServerItem
{
    private int m_ServerID; // 服务器ID
    /// <summary>
    /// Kept so onClick can refuse states 3 and 7.
    /// </summary>
    private int m_ServerState; // 服务器状态
    public MFUIServerItem()
    { }

    public void Init(UECanvas template)
    {
        // The icon and name label must exist in the template; the "new" tag is optional and
        // null-checked.
        UEImageBox img_icon = template.GetUI("fwqzhuangtai") as UEImageBox;
        UELabel label_fwqname = template.GetUI("fwqname") as UELabel;
        UEImageBox img_new = template.GetUI("fwqnew") as UEImageBox;
        img_icon.SetImage(null, null);
        label_fwqname.Text = string.Empty;
        if (img_new != null)
        {
            img_new.SetImage(null, null);
        }
    }

    /// <summary>
    /// 初始化服务器项
    /// </summary>
    /// <param name="status">状态: 1 正常，2 爆满</param>
    /// <param name="servername">服务器名称</param>
    /// <param name="serverid">服务器ID</param>
    public void Init(byte status, string servername, int serverid, UECanvas template)
    {
        // Same nodes as the blanking Init, plus the enter button, which must exist because its
        // click handler is set without a check.
        UEImageBox img_icon = template.GetUI("fwqzhuangtai") as UEImageBox;
        UELabel label_fwqname = template.GetUI("fwqname") as UELabel;
        UEImageBox img_new = template.GetUI("fwqnew") as UEImageBox;
        UETextButton btn_enter = template.GetUI("btn_xuanqu") as UETextButton;
        label_fwqname.TouchPassHere = true;
        img_icon.TouchPassHere = true;
        m_ServerState = status;


        // Shows the last three digits of the id, zero-padded, before the name. For example, id
        // 12005 and name "X" give "S005    X".
        label_fwqname.Text = string.Format("S{0:D3}    {1}", serverid % 1000, servername);
        m_ServerID = serverid;
        btn_enter.OnTouchClick = onClick;

        // Stays null for a status outside 0 to 7, so SetImage clears the icon in that case.
        Image image = null;
        if (img_new != null)
        {
            // The tag is hidden first so a reused template does not keep it from an earlier
            // status. States 4 to 7 reuse the icons of 0 to 3 and show the tag.
            img_new.Visible = false;
            img_new.TouchPassHere = true;
        }
        switch (status)
        {
            // 服务器状态 兼容旧版本
            case 0:
                image = MFUICommon.CreateImage("img_lv", "/dynamic/denglu/", ".png");
                break;
            case 1:
                image = MFUICommon.CreateImage("img_huang", "/dynamic/denglu/", ".png");
                break;
            case 2:
                image = MFUICommon.CreateImage("img_hong", "/dynamic/denglu/", ".png");
                break;
            case 3:
                image = MFUICommon.CreateImage("img_hui", "/dynamic/denglu/", ".png");
                break;
            // 服务器状态 新版本增加新服
            case 4:
                image = MFUICommon.CreateImage("img_lv", "/dynamic/denglu/", ".png");
                if (img_new != null)
                {
                    img_new.Visible = true;
                }
                break;
            case 5:
                image = MFUICommon.CreateImage("img_huang", "/dynamic/denglu/", ".png");
                if (img_new != null)
                {
                    img_new.Visible = true;
                }
                break;
            case 6:
                image = MFUICommon.CreateImage("img_hong", "/dynamic/denglu/", ".png");
                if (img_new != null)
                {
                    img_new.Visible = true;
                }
                break;
            case 7:
                image = MFUICommon.CreateImage("img_hui", "/dynamic/denglu/", ".png");
                if (img_new != null)
                {
                    img_new.Visible = true;
                }
                break;
        }


        img_icon.SetImage(image, null);
    }

    /// <summary>
    /// 选区
    /// </summary>
    private void onClick(CommonUI.Node.DisplayNode sender)
    {
        // States 3 and 7 (the grey icon, 7 with the new-server tag) are under maintenance and are
        // refused with the tip.
        if (m_ServerState == 3 || m_ServerState == 7)
        {
            MFUIAlertManager.Instance.ShowFloatingTips(TextConstant.GetValue(TextConstantName.SERVER_MAINTENANCE));
            return;
        }

        // The id is written before QuitRegist and EnterGame, so entering the game sees the chosen
        // server.
        GameData.Instance.m_Data_LoginInfo.m_serverID = m_ServerID;
        GameLogic.Instance.QuitRegist();
        GameLogic.Instance.EnterGame();
    }

}

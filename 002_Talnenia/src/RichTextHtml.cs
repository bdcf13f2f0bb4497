/*
 * Turns chat markup tags such as "<STY_7>" or "<ITM_1001/>" into font-style markup, decodes it
 * into an AttributedString, shows it in a UITextBoxHtml's RichTextLayer, and dispatches clicks on
 * linked regions. SetHtmlRichText calls transString, which repeatedly finds a tag prefix with
 * hasRichLabel and replaces it with the output of transXML. transXML uses getLinkNode for
 * clickable tags, and for some tags it plays a sound or an animation. A click goes from
 * OnChatRecordClick to HandleOnLinkClick, which reads the "TYPE,id" link string written by
 * getLinkNode. The static role_id is shared by every instance.
 */
using Talnenia;
using CommonUI.UI;
using System;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Display.Text;
using CommonUI.Display;
using CommonUI.Layout;
using CommonUI.Editor.UI;
using CommonUI.UI;
using Talnenia.Net;
using CommonUI.Cell;
using CommonUI.Cell.Game;

public class RichTextHtml
{
    private const string COL = "col";
    private const string EXP = "col";

    /// <summary>
    /// Tag codes recognised in the markup. Order matters: hasRichLabel tests them in this order,
    /// and an LNK tag's number indexes this array, so "1" selects "ROL" and "6" selects "NPC".
    /// </summary>
    private string[] list = new string[] { "LNK", "ROL", "ITM", "OPF", "BAT", "LEV", "NPC", "LUA", "SIZ", "STY", "SPA", "BLK", "FAC", "TIT", "VOC", "SUD", "MOV", "ANI", "ICO" };

    /// <summary>
    /// The text box that SetHtmlRichText and SetAttributedString draw into and whose OnTouchClick
    /// they take over. It stays null until the html constructor or setUETextBoxHtml sets it.
    /// </summary>
    private CommonUI.UI.UITextBoxHtml instance;
    /// <summary>
    /// This value is overwritten with the current character's role id every time a constructor or
    /// setUETextBoxHtml runs.
    /// </summary>
    public static string role_id;

    private static RichTextHtml richTextHtmlInstents;
    private DateTime playTime;
    /// <summary>
    /// cgx and cgy hold the last click's global stage point. cx and cy hold that point in the text
    /// box's local space, shifted by -20 on each axis.
    /// </summary>
    private float cx;
    private float cy;
    private float cgx;
    private float cgy;

    /// <summary>
    /// The list is reused: each SetAttributedStringToHtml call clears it and returns this same
    /// object, so a caller that keeps the result sees it replaced on the next call.
    /// </summary>
    private List<AttributedString> list_buff = new List<AttributedString>();


    public RichTextHtml()
    {
        role_id = RoleDataManager.getInstance().characterInfo.roleID.ToString();
    }
    public RichTextHtml(CommonUI.UI.UITextBoxHtml html)
    {
        this.instance = html;
        role_id = RoleDataManager.getInstance().characterInfo.roleID.ToString();
    }

    /// <summary>
    /// Created lazily with the parameterless constructor and no locking, so its text box is null
    /// until setUETextBoxHtml is called on it.
    /// </summary>
    public static RichTextHtml RichTextHtmlInstents
    {
        get
        {
            if (richTextHtmlInstents == null)
            {
                richTextHtmlInstents = new RichTextHtml();
            }
            return richTextHtmlInstents;
        }
    }

    public void setUETextBoxHtml(CommonUI.UI.UITextBoxHtml html)
    {
        this.instance = html;
        role_id = RoleDataManager.getInstance().characterInfo.roleID.ToString();
    }

    /// <summary>
    /// Returns null when no text box is attached, instead of dereferencing a null instance.
    /// </summary>
    public RichTextLayer getInstensRichTextLayer()
    {
        if (this.instance == null)
        {
            return null;
        }
        return this.instance.RichTextLayer;
    }

    /// <summary>
    /// Null or empty html does nothing. Otherwise the body is translated, wrapped in a font tag
    /// holding the box's default size and colour, decoded, and set on the layer. canvasWidth, when
    /// given, must parse as a float.
    /// </summary>
    public void SetHtmlRichText(string html, string fontColor = "", string fontSize = "", string canvasWidth = "", bool canPlayRedPacket = false)
    {
        if (html == null || html == string.Empty)
        {
            return;
        }

        // The colour is written as hex digits with no "0x" prefix and no zero padding, the form
        // the decoder reads for color attributes.
        string head = "<font size='" + instance.DefualtTextSize + "' color='" + Convert.ToString(instance.DefaultTextColor, 16) + "'>";
        // Only the body is translated; the wrapping font tag is added afterwards.
        html = transString(html, canPlayRedPacket);
        html = head + html;
        html += "</font>";

        AttributedString abstr = new AttributedString();
        abstr.Append(DecodeAttributedString.Instance.DecodeString(html));

        if (!string.IsNullOrEmpty(canvasWidth))
            instance.RichTextLayer.SetWidth(float.Parse(canvasWidth));

        try
        {
            this.instance.RichTextLayer.SetString(abstr);
        }
        catch (Exception e)
        {
            AttributedString abstr2 = new AttributedString();
            TextAttribute ta = new TextAttribute();
            ta.fontColor = 0xffffffff;
            ta.fontSize = 20;
            abstr2.Append(TextConstant.GetValue(TextConstantName.RICHTEXT_ERROR) + abstr.ToString(), ta);
            this.instance.RichTextLayer.SetString(abstr2);
        }

        this.instance.Enable = true;
        this.instance.OnTouchClick = this.OnChatRecordClick;
    }

    /// <summary>
    /// Splits the string into runs of consecutive characters whose attributes compare equal with
    /// !=. Each run is wrapped with a copy of its attribute. For example, "abCD" with a and b
    /// sharing attribute A and C and D sharing B gives ["ab" with A, "CD" with B].
    /// </summary>
    public List<AttributedString> SetAttributedStringToHtml(AttributedString abstr, int width = -1)
    {
        list_buff.Clear();
        AttributedString abs = null;
        TextAttribute ta = abstr.GetAttribute(0);
        int start = 0;

        for (int n = 0; n < abstr.ToString().Length; n++)
        {
            // An attribute change ends the run from start to n-1 and starts a new one at n.
            if (abstr.GetAttribute(n) != ta)
            {
                abs = new AttributedString(abstr.ToString().Substring(start, n - start), new TextAttribute(ta));
                ta = abstr.GetAttribute(n);
                list_buff.Add(abs);
                start = n;
            }
        }
        try
        {
            // The last run, from the final change to the end, is never emitted inside the loop, so
            // it is added here.
            abs = new AttributedString(abstr.ToString().Substring(start), new TextAttribute(ta));
        }
        catch (Exception e)
        {
            Debuger.LogError(e.Message + ":" + abstr.ToString());
        }
        list_buff.Add(abs);
        return list_buff;
    }

    /// <summary>
    /// This is the reverse of SetAttributedStringToHtml: it concatenates the runs and shows them.
    /// Unlike SetHtmlRichText, it resizes the box Bounds to the laid-out content and puts the
    /// exception message into the fallback text.
    /// </summary>
    public void SetAttributedString(List<AttributedString> absList, int width = -1)
    {
        AttributedString abstr = new AttributedString();
        foreach (AttributedString temp in absList)
        {
            abstr.Append(temp);
        }

        // Only a positive width changes the layer width; the default -1 keeps the current width.
        if (width > 0)
            instance.RichTextLayer.SetWidth(width);

        try
        {
            this.instance.RichTextLayer.SetString(abstr);
        }
        catch (Exception e)
        {
            AttributedString abstr2 = new AttributedString();
            TextAttribute ta = new TextAttribute();
            ta.fontColor = 0xffffffff;
            ta.fontSize = 20;
            abstr2.Append(TextConstant.GetValue(TextConstantName.RICHTEXT_ERROR) + abstr.ToString() + " please check e:" + e.Message, ta);
            this.instance.RichTextLayer.SetString(abstr2);
        }

        // Bounds are read after SetString, so they match the text actually laid out, including the
        // fallback text.
        this.instance.Bounds = new CommonUI.Gemo.Rectangle2D(instance.RichTextLayer.ContentWidth, instance.RichTextLayer.ContentHeight);
        this.instance.Enable = true;
        this.instance.OnTouchClick = this.OnChatRecordClick;
    }

    /// <summary>
    /// Maps a numeric colour code to an 8-digit hex colour. One leading '0' is stripped, so "07"
    /// becomes 7 and maps to case 7. Codes without a case give "ffffffff". A non-numeric code makes
    /// int.Parse throw, which transString catches.
    /// </summary>
    private string transColor(string type)
    {
        //色值来自rgb(r,g,b) 需要加上透明度 0xff
        string result = "ffffffff";
        if (type.StartsWith("0"))
            type = type.Substring(1);

        int typeid = int.Parse(type);
        switch (typeid)
        {
            case 0:
                result = "E9600BC0";
                break;
            case 1:
                result = "23ff00ff";
                break;
            case 2:
                result = "0cb2feff";
                break;
            case 3:
                result = "ab28ffff";
                break;
            case 4:
                result = "ffa200ff";
                break;
            case 5:
                result = "20c6eaff";
                break;
            case 6:
                result = "e55bb4ff";
                break;
            case 7:
                result = "f33333ff";
                break;
            case 8:
                result = "cb0000ff";
                break;
            case 9:
                result = "f2e5cbff";
                break;
            case 10:
                result = "d2b278ff";
                break;
            case 11:
                result = "788990ff";
                break;
            case 12:
                result = "2af8ddff";
                break;
            case 13:
                result = "6e6e6eff";
                break;
            case 14:
                result = "ffffffff";
                break;
            case 15:
                result = "5de900ff";
                break;
            case 16:
                result = "d6fc3cff";
                break;
            case 17://气泡专属ffcc00
                result = "ffcc00ff";
                break;
            default:
                break;
        }

        return result;
    }

    /// <summary>
    /// Concatenates each label's text inside a font element whose attributes come from
    /// textAttributeToXml.
    /// </summary>
    private string richDataToString(List<RichTextLabelData> listData)
    {
        string info = string.Empty;
        foreach (RichTextLabelData data in listData)
        {
            info += "<font " + this.textAttributeToXml(data.attribute) + ">" + data.text + "</font>";
        }
        return info;
    }

    /// <summary>
    /// Writes only the attributes that are set: positive numbers, non-empty strings, and a style
    /// above None. The order is fixed and each attribute has a leading space so the result can
    /// follow "&lt;font". For example, fontColor 0xff0000ff with size 20 gives " color='ff0000ff'
    /// size='20'".
    /// </summary>
    public string textAttributeToXml(TextAttribute ta)
    {
        string text = string.Empty;
        if (ta.borderColor > 0)
        {
            text += " bcolor='" + Convert.ToString(ta.borderColor, 16) + "'";
        }
        if (ta.borderCount > 0)
        {
            text += " border='" + ta.borderCount.ToString() + "'";
        }
        if (ta.fontColor > 0)
        {
            text += " color='" + Convert.ToString(ta.fontColor, 16) + "'";
        }
        if (ta.fontName != null && ta.fontName.Length > 0)
        {
            text += " face='" + ta.fontName + "'";
        }
        if (ta.fontSize > 0f)
        {
            text += " size='" + ta.fontSize + "'";
        }
        if (ta.fontStyle > FontStyle.None)
        {
            text += " style='" + ta.fontStyle + "'";
        }
        if (ta.link != null && ta.link.Length > 0)
        {
            text += " link='" + ta.link + "'";
        }
        if (ta.resImage != null && ta.resImage.Length > 0)
        {
            text += " img='" + ta.resImage + "'";
        }
        if (ta.resSprite != null && ta.resSprite.Length > 0)
        {
            text += " spr='" + ta.resSprite + "'";
        }

        return text;
    }

    /// <summary>
    /// Loops until hasRichLabel finds no "&lt;XXX_" prefix, replacing one tag kind per pass, so a
    /// replacement must not contain such a prefix again. If any translation throws, the error is
    /// logged and the loop stops, leaving the remaining tags untranslated.
    /// </summary>
    public string transString(string str, bool canPlayRedPackAnim = false)
    {
        for (string one = hasRichLabel(str); one.Length > 0; one = hasRichLabel(str))
        {
            string one_type = one.Substring(1, 3);
            // The parameter runs from just after "<XXX" up to the first '>' after that prefix, so
            // it keeps the leading '_'. For "<STY_7>hi", the index of '>' is 6 and 6-4 = 2
            // characters, giving "_7".
            string one_parm = str.Substring(str.IndexOf(one) + 4).Substring(0, str.Substring(str.IndexOf(one)).IndexOf(">") - 4);
            try
            {
                // Replace rewrites every identical occurrence of this tag at once. Distinct tags
                // of the same kind are handled on later passes.
                str = str.Replace("<" + one_type + one_parm + ">", transXML(one_type, one_parm, canPlayRedPackAnim));
            }
            catch (Exception e)
            {
                Debuger.LogError(str + ":error:" + e.Message);
                break;
            }

        }
        return str;
    }

    private string getTypeByIndex(int i)
    {
        return list[i];
    }

    /// <summary>
    /// Returns the first prefix in list order, not in text order, or an empty string when none is
    /// present. A string containing both "&lt;STY_" and "&lt;LNK_" yields "&lt;LNK_" first.
    /// </summary>
    private string hasRichLabel(string str)
    {
        string result = string.Empty;
        foreach (string one in list)
        {
            if (str.IndexOf("<" + one + "_") > -1)
            {
                result = ("<" + one + "_");
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// parm always starts with '_' when it comes from transString, which is why most cases use
    /// Substring(1). Closing tags such as "&lt;/STY&gt;" are not touched. SUD, MOV, ANI, unknown
    /// types and unmatched cases return an empty string, which removes the tag.
    /// </summary>
    private string transXML(string type, string parm, bool canPlayRedPackAnim)
    {
        string result = string.Empty;
        switch (type)
        {
            case "LNK":
                // For parm "_1_name", index "1" selects "ROL" from list. text_LNK is "_name",
                // keeping the '_' that getLinkNode strips with Substring(1).
                string parm_LNK = parm.Split('_')[1];
                string text_LNK = parm.Substring(parm.IndexOf('_', 1));
                result = this.getLinkNode(list[int.Parse(parm_LNK)], text_LNK);
                break;
            case "SIZ":
                int num_SIZ = 20;
                // "_24" gives size='24'. A number that does not parse gives 0, because
                // int.TryParse writes 0 when it fails.
                if (!parm.Equals("0")) int.TryParse(parm.Substring(1), out num_SIZ);
                result += "<" + type + " size='" + num_SIZ.ToString() + "'>";
                break;
            case "STY":
                // "_7" gives a color only, "_7_2" adds T2='1', and "_7_2_x" also adds anchor='x'.
                // Any other part count leaves the result empty.
                if (parm.Substring(1).IndexOf("_") > -1)
                {
                    string[] cs = parm.Substring(1).Split('_');
                    if (cs.Length == 2)
                    {
                        result = "<" + type + " color='" + transColor(cs[0]) + "' T" + cs[1] + "='1'>";
                    }
                    else if (cs.Length == 3)
                    {
                        result = "<" + type + " color='" + transColor(cs[0]) + "' T" + cs[1] + "='1' anchor='" + cs[2] + "'>";
                    }
                }
                else
                {
                    result = "<" + type + " color='" + transColor(parm.Substring(1)) + "'>";
                }
                break;
            case "SPA":
                // Drops the leading '_' and the last character, so "<SPA_3/>", whose parm is
                // "_3/", becomes three spaces.
                int num_SPA = int.Parse(parm.Substring(1, parm.Length - 2));
                for (int n = 0; n < num_SPA; n++)
                {
                    result += " ";
                }
                break;
            case "BLK":
                // Each count emits "<br/>", and "<s/>" follows all but the last two. For example,
                // "_3/" gives br, s, br, br; a count of 0 or less emits nothing.
                int num_BLK = int.Parse(parm.Substring(1, parm.Length - 2));
                for (int n = 0; n < num_BLK; n++)
                {
                    result += "<br/>";
                    if (n < num_BLK - 2)
                    {
                        result += "<s/>";
                    }
                }
                break;
            case "FAC":
                int num = int.Parse(parm.Substring(1).Replace("/", string.Empty));
                // Face numbers below 10 are zero-padded to two digits, so "_5/" selects sprite
                // "e05".
                result += "<" + type + " spr='/static/liaotian/emotion/output/emotion.xml,e" + (num < 10 ? "0" + num.ToString() : num.ToString()) + "'>a</" + type + ">";
                break;
            case "TIT":
                string title = parm.Substring(1).Replace("/", string.Empty);
                result += "<" + type + " spr='/static/chenghao/" + title + "/output/" + title + ".xml," + title + "'>a</" + type + ">";
                break;
            case "VOC":
                // Every '/' is removed before splitting on '_', so neither the text nor the url
                // may contain '_' or rely on '/'. The click link becomes "VOC,text,url".
                string voc_text = parm.Substring(1).Replace("/", string.Empty).Split('_')[0];
                string voc_url = parm.Substring(1).Replace("/", string.Empty).Split('_')[1];
                result += "<" + type + " spr='/static/liaotian/yuyin/output/yuyin.xml,yuyin_undown' link='VOC," + voc_text + "," + voc_url + "'>a</" + type + ">";
                Debuger.Log("node:" + result);
                break;
            case "SUD":
                // The sound plays as soon as the markup is translated and the tag yields no text.
                // A parameter with fewer than two '_' parts throws, and transString catches it.
                string sud_name = parm.Substring(1).Replace("/", string.Empty).Split('_')[0];
                string sud_text = parm.Substring(1).Replace("/", string.Empty).Split('_')[1];
                CommonUI.Sound.SoundManager.GetInstance().PlaySound(sud_name);
                result += string.Empty;
                Debuger.Log("node:" + result);
                break;
            case "MOV":
                // The red-packet animation plays only when the caller allows it and a current
                // system message exists, whose roleId is passed along.
                if (canPlayRedPackAnim)
                {
                    string mov_name = parm.Substring(1).Replace("/", string.Empty).Split('_')[0];
                    string mov_text = parm.Substring(1).Replace("/", string.Empty).Split('_')[1];
                    long playerId = 0;
                    if (Notice.Instance.GetCurrentSystemMsg() != null)
                    {
                        playerId = Notice.Instance.GetCurrentSystemMsg().roleId;
                        RedPacketScript.Play(mov_name, mov_text, playerId);
                    }
                }
                break;
            case "ANI":
                string name = parm.Substring(1).Replace("/", string.Empty).Split('_')[0];
                string yeildTime = parm.Substring(1).Replace("/", string.Empty).Split('_')[1];
                Debuger.LogError("name:" + name + " yeildTime:" + yeildTime);
                // The animation starts immediately at screen centre through doPlayMov, and the tag
                // yields no text.
                this.doPlayMov(name, yeildTime);
                break;
            case "ICO":
                // Expects four '_' parts: type, id, scale and duration. Type 1 uses the item icon
                // folder, 2 the skill folder, and 3 a two-digit numbered image, so id 7 gives
                // img_vn_07.png. Any other type, or a non-numeric type-3 id, yields nothing.
                int icoType = int.Parse(parm.Substring(1).Replace("/", string.Empty).Split('_')[0]);
                string icoId = parm.Substring(1).Replace("/", string.Empty).Split('_')[1];
                string icoScale = parm.Substring(1).Replace("/", string.Empty).Split('_')[2];
                string icoDuration = parm.Substring(1).Replace("/", string.Empty).Split('_')[3];
                string iconURL = string.Empty;
                switch (icoType)
                {
                    case 1:
                        iconURL = "/Icon/" + ItemManager.getInstance.getItem(int.Parse(icoId)).getItemIcon() + ".png";
                        result = "<" + type + " img='" + iconURL + "' img_zoom='" + icoScale + "," + icoDuration + "'>H</" + type + ">";
                        break;
                    case 2:
                        iconURL = "/Icon/skill/" + ItemManager.getInstance.getItem(int.Parse(icoId)).getItemIcon() + ".png";
                        result = "<" + type + " img='" + iconURL + "' img_zoom='" + icoScale + "," + icoDuration + "'>H</" + type + ">";
                        break;
                    case 3:
                        int iconValue = 0;
                        if (int.TryParse(icoId, out iconValue))
                        {
                            iconURL = string.Format("/static/img_vn_{0:D2}.png", iconValue); //H后用image的icon 
                            result = "<" + type + " img='" + iconURL + "' img_zoom='" + icoScale + "," + icoDuration + "'>H</" + type + ">";
                        }
                        break;
                    default:
                        break;
                }
                break;
            case "ITM":
                result = this.getLinkNode(type, parm);
                break;
            case "OPF":
                result = this.getLinkNode(type, parm);
                break;
            case "BAT":
                result = this.getLinkNode(type, parm);
                break;
            case "ROL":
                result = this.getLinkNode(type, parm);
                break;
            case "LEV":
                result = this.getLinkNode(type, parm);
                break;
            case "NPC":
                result = this.getLinkNode(type, parm);
                break;
            case "LUA":
                result = this.getLinkNode(type, parm); break;
            default:
                break;
        }

        return result;
    }

    /// <summary>
    /// parm starts with '_'. A '/' in it, as in "_1001/" from a self-closing tag, produces a
    /// complete element with display text and a closing tag. Without a '/' only the opening tag is
    /// produced, so the following markup text up to its closing tag becomes the link text. The link
    /// attribute "TYPE,id" is what HandleOnLinkClick later splits.
    /// </summary>
    private string getLinkNode(string type, string parm)
    {
        string result = string.Empty;
        switch (type)
        {
            case "ITM":
                {
                    if (parm.Substring(1).IndexOf("/") > -1)
                    {
                        // The self-closed item link is coloured by item level and shows the
                        // localized item name between the CHAT_ITEM_L and CHAT_ITEM_R texts.
                        result = "<" + type + " font='20' color='" + TextConstant.GetColorStringByItemLv((byte)ItemManager.getInstance.getItem(int.Parse(parm.Substring(1).Replace("/", string.Empty))).getItemColor()).ToString() + "' link='" + type + "," + ItemManager.getInstance.getItem(int.Parse(parm.Substring(1).Replace("/", string.Empty))).getItemId() + "'>" + TextConstant.GetValue(TextConstantName.CHAT_ITEM_L) + ItemManager.getInstance.getItem(int.Parse(parm.Substring(1).Replace("/", string.Empty))).getItemNameLang() + TextConstant.GetValue(TextConstantName.CHAT_ITEM_R) + "</" + type + ">";
                    }
                    else
                    {
                        result = "<" + type + " ul='1' font='20' color='" + TextConstant.GetColorStringByItemLv((byte)ItemManager.getInstance.getItem(int.Parse(parm.Substring(1).Replace("/", string.Empty))).getItemColor()).ToString() + "' link='" + type + "," + ItemManager.getInstance.getItem(int.Parse(parm.Substring(1))).getItemId().ToString() + "'>";
                    }
                    break;
                }
            case "OPF":
                {
                    if (parm.Substring(1).IndexOf("/") > -1)
                    {
                        // The display text is the localized openFunName looked up by the numeric
                        // id in openFunMap.
                        result = "<" + type + " font='20' ul='1' link='" + type + "," + parm.Substring(1).Replace("/", string.Empty) + "'>" + ItemManager.getInstance.getLanguageText(ItemManager.getInstance.openFunMap[int.Parse(parm.Substring(1).Replace("/", string.Empty))].openFunName) + "</" + type + ">";
                    }
                    else
                    {
                        result = "<" + type + " ul='1' link='" + type + "," + parm.Substring(1) + "'>";
                    }
                    break;
                }
            case "BAT":
                result = "<" + type + " ul='1' color='118080ff' link='" + type + "," + parm.Substring(1) + "'>";
                break;
            case "ROL":
                // A non-numeric role id yields an empty result. The local player's own role gets a
                // plain tag with no link, so it cannot be clicked; every other role gets an
                // underlined link.
                long role = 0;
                if(!long.TryParse(parm.Substring(1), out role))
                {
                    break;
                }
                if (RoleDataManager.getInstance().characterInfo.roleID == role)
                {
                    result = "<" + type + ">";
                }
                else
                {
                    result = "<" + type + " ul='1' link='" + type + "," + parm.Substring(1) + "'>";
                }
                break;
            case "LEV":
                if (parm.Substring(1).IndexOf("/") > -1)
                {
                    // The self-closed form shows the level's localized name from levelMap.
                    LevelCsv levelCsv = ItemManager.getInstance.levelMap[int.Parse(parm.Substring(1).Replace("/", string.Empty))];
                    result = "<" + type + " font='20' ul='1' link='" + type + "," + parm.Substring(1).Replace("/", string.Empty) + "'>" + levelCsv.levelNameLang + "</" + type + ">";
                }
                else
                {
                    LevelCsv levelCsv2 = ItemManager.getInstance.levelMap[int.Parse(parm.Substring(1))];
                    result = "<" + type + " font='20' ul='1' link='" + type + "," + parm.Substring(1).Replace("/", string.Empty) + "'>";
                }
                break;
            case "NPC":
                if (parm.Substring(1).IndexOf("/") > -1)
                {
                    // The number is a task id. The displayed name belongs to the NPC that
                    // TaskSystem maps to that task, and the link keeps the task id.
                    int taskId = int.Parse(parm.Substring(1).Replace("/", string.Empty));
                    NpcCsv npcCsvCell = ItemManager.getInstance.npcCsvMap[GameSystem.GetGameSystem<TaskSystem>().getNpcByTaskId(taskId)];
                    result = "<" + type + " font='20' ul='1' link='" + type + "," + parm.Substring(1).Replace("/", string.Empty) + "'>" + ItemManager.getInstance.getLanguageText(npcCsvCell.npcName) + "</" + type + ">";
                }
                else
                {
                    int taskId = int.Parse(parm.Substring(1));
                    NpcCsv npcCsvCell2 = ItemManager.getInstance.npcCsvMap[GameSystem.GetGameSystem<TaskSystem>().getNpcByTaskId(taskId)];
                    result = "<" + type + " font='20' ul='1' link='" + type + "," + parm.Substring(1).Replace("/", string.Empty) + "'>";
                }
                break;
            case "LUA":
                if (parm.Substring(1).IndexOf("/") > -1)
                {
                    // This uses the same openFunMap name lookup as OPF, but the link type is LUA,
                    // which HandleOnLinkClick sends to guideFinding.
                    result = "<" + type + " font='20' ul='1' link='" + type + "," + parm.Substring(1).Replace("/", string.Empty) + "'>" + ItemManager.getInstance.getLanguageText(ItemManager.getInstance.openFunMap[int.Parse(parm.Substring(1).Replace("/", string.Empty))].openFunName) + "</" + type + ">";
                }
                else
                {
                    result = "<" + type + " ul='1' link='" + type + "," + parm.Substring(1) + "'>";
                }
                break;
            default:
                {
                    break;
                }
        }
        return result;
    }

    //链接按钮回调函数
    private void OnChatRecordClick(CommonUI.Node.DisplayNode sender)
    {
        if (MFUISystem.UIStage.GetGlobalPoint() != null)
        {
            cgx = MFUISystem.UIStage.GetGlobalPoint().x;
            cgy = MFUISystem.UIStage.GetGlobalPoint().y;
            UITextBoxHtml temphtml = sender as UITextBoxHtml;
            cx = temphtml.GlobalToLocal(new CommonUI.Gemo.Point2D(cgx, cgy)).x - 20;
            cy = temphtml.GlobalToLocal(new CommonUI.Gemo.Point2D(cgx, cgy)).y - 20;

            RichTextClickInfo info = new RichTextClickInfo();
            temphtml.RichTextLayer.Click(cx, cy, out info);

            if (info.mRegion != null && info.mRegion.Attribute != null && !string.IsNullOrEmpty(info.mRegion.Attribute.link))
            {
                HandleOnLinkClick(info.mRegion.Attribute.link, new CommonUI.Gemo.Point2D(cgx, cgy));
            }
        }
    }

    /// <summary>
    /// It unsubscribes itself first, so it runs once per menu request. Only the GM option opens the
    /// menu panel.
    /// </summary>
    public void TouchMenuHandler(TouchMenuResponse response)
    {
        TeamSystem _TeamSystem = GameSystem.GetGameSystem<TeamSystem>();
        _TeamSystem.OnTouchMenuHandler -= this.TouchMenuHandler;
        //GM=0
        if (response.Opt() == (int)kTouchOpt.kGM)
        {
            MFPlayerMenu.ShowMFUIMenuPanelOnTouch(response, string.Empty, null);
        }
    }


    //超链接回调函数
    public void HandleOnLinkClick(string link, CommonUI.Gemo.Point2D point = null)
    {
        Debuger.Log("HandleOnLinkClick:" + link);
        // Links produced here look like "ITM,1001", with a comma as the fourth character. Any
        // other shape goes to ChatSystem. A link shorter than four characters makes Substring
        // throw.
        if (!link.Substring(3, 1).Equals(","))
        {
            ChatSystem mChatSystem = GameSystem.GetGameSystem<ChatSystem>();
            mChatSystem.RichTextOnLinkClick(link, point);
        }
        else
        {
            string one_type = link.Split(',')[0];
            string one_id = link.Split(',')[1];

            switch (one_type)
            {
                case "ITM":
                    this.instance.PopUp = false;
                    MFItemInfoBase infoBase = MFItemOP.ShowItemInfoBox(ItemManager.getInstance.getItem(int.Parse(one_id)));
                    if (infoBase == null)
                    {
                        Debuger.LogError("no ITEM!!");
                        return;
                    }

                    // Items of type 3 are shown in a fashion tips panel, and its renew button is
                    // hidden. The cast assumes that panel type.
                    if (infoBase.GetItemInfo().getItemType() == 3)
                    {
                        MFUIFashionTipsPanel mfItemInfo = (MFUIFashionTipsPanel)infoBase;
                        mfItemInfo.SetRenewBtnShow(false);
                    }

                    Debuger.Log("[HandleOnLinClick] MF_TEXT_XML_NODE_ITMtype:" + one_type + "ID:" + one_id);
                    break;
                case "ROL":
                    MFUIAlertManager.Instance.CloseAllAlertUI();
                    TeamSystem _TeamSystem = GameSystem.GetGameSystem<TeamSystem>();
                    _TeamSystem.RequetTouchMenu(kTouchFrom.kChatRoom, long.Parse(one_id));
                    // It subscribes only when no handler is attached. Together with
                    // TouchMenuHandler removing itself, this keeps one pending callback per
                    // request.
                    if (_TeamSystem.OnTouchMenuHandler == null)
                    {
                        _TeamSystem.OnTouchMenuHandler += this.TouchMenuHandler;
                    }
                    break;
                case "BAT":

                    break;
                case "OPF":
                    Debuger.Log("[HandleOnLinClick] MF_TEXT_XML_NODE_OPFtype:" + one_type + "ID:" + one_id);
                    this.doOPFLink(one_id);
                    break;
                case "VOC":
                    Debuger.Log("[HandleOnLinClick] MF_TEXT_XML_NODE_OPFtype:" + one_type + "ID:" + one_id);
                    CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_win"); break;
                case "spr":
                    HerosPrompt.Prompt(new Message(60300179), null, null, false);
                    Debuger.Log("[HandleOnLinClick] MF_TEXT_XML_KEY_RES_SPRtype:" + one_type + "ID:" + one_id);
                    break;
                case "LEV":
                    Debuger.Log("[HandleOnLinClick] MF_TEXT_XML_NODE_LEVtype:" + one_type + "ID:" + one_id);
                    GameSystem.GetGameSystem<TaskSystem>().levelFinding(one_id);
                    break;
                case "NPC":
                    int tempTaskId = 0;
                    int.TryParse(one_id, out tempTaskId);
                    Debuger.Log("[HandleOnLinClick] MF_TEXT_XML_NODE_NPCtype:" + one_type + "ID:" + one_id);
                    GameSystem.GetGameSystem<TaskSystem>().WayFinding(tempTaskId);
                    break;
                case "LUA":
                    Debuger.Log("[HandleOnLinClick] MF_TEXT_XML_NODE_LUAtype:" + one_type + "ID:" + one_id);
                    GameSystem.GetGameSystem<TaskSystem>().guideFinding(one_id);
                    break;
                default:
                    break;
            }
        }
    }

    public void doPlayMov(string name, string time)
    {
        // Loads the sprite meta from the title folder of the given name and places a new image box
        // at screen centre on the UI layer.
        CPJResource res = MFUICommon.CreateCSpriteMetaAndGetCpjList(name, "/static/chenghao/" + name + "/output/");
        UEImageBox img = new UEImageBox();
        img.X = MFUISystem.UIStage.SCREEN_WIDTH / 2;
        img.Y = MFUISystem.UIStage.SCREEN_HEIGHT / 2;
        this.CreateCpjToImage(name, res, img);
        MFUISystem.UIStage.LayerAddChild(img, UILayer.UI);
    }

    /// <summary>
    /// Builds a layout from the named sprite, frame 0, with auto-play off, then plays it once. The
    /// completion callback removes the box from its parent, so each play cleans itself up.
    /// </summary>
    private void CreateCpjToImage(string cpjname, CPJResource cpjres, UEImageBox img)
    {
        img.RemoveAllChildren();
        CSpriteMeta csm = cpjres.GetSpriteMeta(cpjname);
        UILayout layout = new UILayout(UILayoutStyle.Style.ArtistryText);
        layout.IsAutoPlay = false;
        layout.InitFromSprite(UILayoutStyle.Style.AttributeText, csm, 0);
        img.Layout = layout;
        img.PlayAnimate(0, 1, delegate(UIImageBox sender)
        {
            sender.RemoveFromParent(true);
        });
    }

    public void doOPFLink(string id)
    {
        RegionUISystem RegionSystem = GameSystem.GetGameSystem<RegionUISystem>();
        // The id must convert to an int; the matching open-function cell is passed to
        // RegionUISystem to open.
        OpenFunCsvCell openFunCell = RegionSystem.GetCell(Convert.ToInt32(id));
        RegionSystem.OpenSys(openFunCell);
    }

}

/*
 * Builds an equipment tooltip from a GUI layout file and fills it from an equipment item. The
 * constructor loads the layout, looks up the named nodes once and keeps references to them.
 * SetInfo then fills the header, the base-property list, the additional-property list and the
 * inlay grid. Each list section hides itself when it has no data, and each reuses its child nodes:
 * it clones a template when it needs more and hides the extras. After filling, ResetPosition
 * stacks the sections and sizes the scroll content, background and root, and ResetScrollPan
 * decides whether scrolling is needed; this order matters because each step reads heights the one
 * before it set. When the item has a suit id, a suit panel is placed to the left or right of the
 * root.
 */
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Display.Text;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Layout;
using CommonUI.Node;
using CommonUI.UI;
using CommonLang.Xml;
using System;
using System.Xml;
using System.Collections.Generic;

public class EquipInfoCompment : UICompment
{
    public enum SUIT_DIR
    {
        Left,
        Right,
    }

    private readonly string PATH = "/ui_edit/xml/tips/zbxx_core.gui.xml";
    /// <summary>
    /// Only read by ShowSuitPanel, so a change through SetSuitDir takes effect the next time a suit
    /// panel is shown.
    /// </summary>
    private SUIT_DIR mDir = SUIT_DIR.Right;
    /// <summary>
    /// Subtracted in SetBGSize from the clamped total height, so the background image ends this far
    /// above the bottom of the root.
    /// </summary>
    private const int IMG_EXPEND_HEIGHT = 62; // 背景超出内容的高度

    private UERoot mRoot;
    private UEScrollPan mScrollPan;
    private UECanvas mScrlBase;
    private UEImageBox mImgBG;

    /// <summary>
    /// Created lazily on the first item with a suit and then kept and reused; HideSuitPanel only
    /// detaches it.
    /// </summary>
    private EquipSuitInfoPanel mSuitPanel;

    //ROOT外部
    private UECanvas mCvsXX;
    private UECanvas mEquipIcon;
    private UELabel mEquipName;
    private UELabel mEquipProf;
    private UELabel mEquipLv;
    private UELabel mEquipCombet;
    private UELabel mLbBindStatus;
    private UEImageBox mImgYZB;

    //Root内部
    private UECanvas mJBCanvas;
    private UECanvas mXLCanvas;
    private UECanvas mFJCanvas;
    private UECanvas mXQCanvas;
    private UECanvas mXQRoot;

    /// <summary>
    /// Added in SetMainCvsSize below the scroll content to get the root height. For example, a
    /// scroll pan at Y 100 with 400 of content gives 572 before the screen clamp.
    /// </summary>
    private const int ROOT_EXPEND_HEIGHT = 72; // root外部容器超出root内部容器的高度

    /// <summary>
    /// Passes no layout to the base; all visual structure comes from the layout file loaded in
    /// LoadFile.
    /// </summary>
    public EquipInfoCompment()
        : base((UILayout)null)
    {
        LoadFile();
    }

    void LoadFile()
    {
        // The cast throws if the layout file's root is not a UERoot.
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile(PATH);

        // Node lookups must run after mRoot exists and before any SetInfo call, since every Set
        // method reads the cached fields.
        FindCompment();

        AddChild(mRoot);

        // The component's bounds start as a copy of the loaded root's bounds; SetBGSize recopies
        // them whenever the root is resized.
        Bounds = new Rectangle2D(mRoot.Bounds);
    }

    public override void Dispose()
    {
        mCvsXX = null;
        mScrollPan = null;
        mScrlBase = null;
        mImgBG = null;

        mEquipIcon= null;
        mEquipName= null;
        mEquipProf= null;
        mEquipLv= null;
        mEquipCombet= null;
        mLbBindStatus= null;

        mJBCanvas= null;
        mXLCanvas= null;
        mFJCanvas= null;
        mXQCanvas= null;
        mXQRoot = null;

        // The suit panel is disposed directly, since HideSuitPanel can leave it detached from
        // mRoot while this component still holds the instance.
        if (mSuitPanel != null)
        {
            mSuitPanel.Dispose();
            mSuitPanel = null;
        }

        base.Dispose();
    }

    void FindCompment()
    {
        mScrollPan = mRoot.GetUI("scrollpan") as UEScrollPan;
        // Elasticity is turned off and the content canvas is disabled, so the scroll pan itself is
        // the only interactive part; ResetScrollPan later toggles the pan's Enable flag.
        mScrollPan.EnableElasticity = false;
        mScrlBase = mRoot.GetUI("Cvs_zhuangbei") as UECanvas;
        mScrlBase.Enable = false;
        mImgBG = mRoot.GetUI("img_bg") as UEImageBox;

        // Each Init step depends only on mRoot, so their order does not matter, but all of them
        // must succeed because the lookups are not null-checked before use.
        InitPart1();
        InitPart2();
        InitPart4();
        InitPart5();
    }

    void InitPart1()
    {
        mCvsXX = mRoot.GetUI("Cvs_xinxi") as UECanvas;
        mEquipIcon = mRoot.GetUI("xx_Icon") as UECanvas;
        mEquipName = mRoot.GetUI("xx_name") as UELabel;
        mEquipProf = mRoot.GetUI("xx_zhiyexuqiu") as UELabel;
        mEquipLv = mRoot.GetUI("xx_dengjixuqiu") as UELabel;
        mEquipCombet = mRoot.GetUI("xx_zhandoulisz") as UELabel;
        mLbBindStatus = mRoot.GetUI("xx_bd") as UELabel;
        mImgYZB = mRoot.GetUI("xx_yzb") as UEImageBox;
        // The marker starts hidden and is shown only through SetIsCharacterEquip.
        mImgYZB.Visible = false;
    }

    void InitPart2()
    {
        mJBCanvas = mRoot.GetUI("Cvs_jiben") as UECanvas;
    }

    void InitPart3()
    {
        mXLCanvas = mRoot.GetUI("Cvs_ewai") as UECanvas;
    }

    void InitPart4()
    {
        mFJCanvas = mRoot.GetUI("Cvs_fj") as UECanvas;
    }

    void InitPart5()
    {
        mXQRoot = mRoot.GetUI("Cvs_xq") as UECanvas;
        // Hidden until SetPart5Info finds at least one rune hole to show.
        mXQRoot.Visible = false;
        mXQCanvas = mRoot.GetUI("Cvs_xiangqian") as UECanvas;
        // Builds the inlay grid once at load, so later calls only fill and hide the existing
        // groups.
        InitXQCanvas(mXQCanvas);
    }

    /// <summary>
    /// Clones the xqgroup template three times into a two-by-two grid. For i 0 and 2 the clone
    /// moves one column right; for i 1 and 2 it moves one row down. Taking the template as the
    /// top-left cell, clone 0 lands top-right, clone 1 bottom-left and clone 2 bottom-right, and a
    /// coordinate that is not reassigned keeps the clone's own value.
    /// </summary>
    void InitXQCanvas(UECanvas canvas)
    {
        UECanvas groupcvs = canvas.GetUI("xqgroup") as UECanvas;

        for (int i = 0; i < 3; i++)
        {
            UECanvas temp = groupcvs.Clone() as UECanvas;
            canvas.AddChild(temp);

            if (i % 2 == 0)
            {
                temp.X = groupcvs.X + temp.Width;
            }

            if (i > 0)
            {
                temp.Y = groupcvs.Y + groupcvs.Height;
            }
        }
    }

    /// <summary>
    /// A null item leaves every header node as it was from the previous call.
    /// </summary>
    void SetPart1Info(GEquipItem prop)
    {
        var item = prop;

        if (item != null)
        {
            MFItemNew temp = new MFItemNew(prop);
            temp.SetIsShowNum(false);
            // The old icon is removed before the new one is added, so repeated calls do not stack
            // icons.
            mEquipIcon.RemoveAllChildren(true);
            mEquipIcon.AddChild(temp);

            mEquipName.SetTextColor(TextConstant.GetColorByItemLv(prop.qLvl));
            mEquipName.Text = item.name;

            CharacterInitInfoNotify data = GameData.Instance.m_Data_CharacterInfo;

            string profText = TextConstant.GetValue(TextConstantName.ZBXX_ZY);

            // Colours the requirement red when the item's profession differs from the current
            // character's. Level is handled the same way: red only when the item level is strictly
            // above the character level, so equal levels count as met.
            if (item.prof != data.prof)
            {
                mEquipProf.SetTextColor(TextConstant.COLOR_RED);
            }
            else
            {
                mEquipProf.SetTextColor(TextConstant.COLOR_TUHUANG);
            }

            mEquipProf.Text = string.Format(profText, TextConstant.ConvertRoleName(item.prof));

            if (item.level > data.lvl)
            {
                mEquipLv.SetTextColor(TextConstant.COLOR_RED);
            }
            else
            {
                mEquipLv.SetTextColor(TextConstant.COLOR_TUHUANG);
            }

            string lvText = TextConstant.GetValue(TextConstantName.ZBXX_DJ);
            mEquipLv.Text = string.Format(lvText, item.level);

            // An isIdentify of 0 hides the combat icon and value and shows the lb_wjd label
            // instead; any other value does the reverse and writes combatEffect as text.
            if (item.isIdentify == 0)
            {
                UEImageBox combatBox = mCvsXX.GetUI("xx_zhandouli") as UEImageBox;
                combatBox.Visible = false;

                mEquipCombet.Visible = false;

                UELabel identifyLb = mCvsXX.GetUI("lb_wjd") as UELabel;
                identifyLb.Visible = true;
            }
            else
            {
                UELabel identifyLb = mCvsXX.GetUI("lb_wjd") as UELabel;
                identifyLb.Visible = false;

                UEImageBox combatBox = mCvsXX.GetUI("xx_zhandouli") as UEImageBox;
                combatBox.Visible = true;
                mEquipCombet.Visible = true;
                mEquipCombet.Text = "" + item.combatEffect;
            }

            string bindstatus = string.Empty;
            // Only the three listed binding values produce text; any other value leaves the label
            // empty.
            switch (prop.bindStatus)
            {
                case (byte)JCEnum.BINDING.CANT_TIEING:
                    bindstatus = TextConstant.GetValue(TextConstantName.ZBXX_BDZT_YBD);
                    break;
                case (byte)JCEnum.BINDING.CANT_NOT_TIEING:
                    bindstatus = TextConstant.GetValue(TextConstantName.ZBXX_BDZT_WBD);
                    break;
                case (byte)JCEnum.BINDING.COMDITION_TIEING:
                    bindstatus = TextConstant.GetValue(TextConstantName.ZBXX_BDZT_HDBD);
                    break;
                default:
                    break;
            }

            mLbBindStatus.Text = bindstatus;
        }
    }

    void SetPart2Info(GEquipItem equip)
    {
        // Only CharactorEquipPanelInfo carries strength data, so only it has strength ratios and
        // bonuses merged in; other items show their plain propList.
        if (equip is CharactorEquipPanelInfo)
        {
            CharactorEquipPanelInfo peq = equip as CharactorEquipPanelInfo;

            SetJBSX(GetStrengthList(peq.propList, peq.strengthPropList));
        }
        else
        {
            SetJBSX(equip.propList);
        }
    }

    /// <summary>
    /// Returns a fresh list with one copy of each source prop in the same order, so the caller's
    /// list is never changed. For each copy it scans every strength prop with the same key, and the
    /// last match wins on duplicates. Copies with no match keep ratio 0 and whatever
    /// additionalValue a new Prop has. Both lists must be non-null.
    /// </summary>
    List<Prop> GetStrengthList(List<Prop> src, List<StrengthProp> spl)
    {
        List<Prop> destList = new List<Prop>();
        int srcLen = src.Count;
        int spLen = spl.Count;

        for (int i = 0; i < srcLen; i++)
        {
            Prop prop = new Prop();
            prop.propKey = src[i].propKey;
            prop.propValue = src[i].propValue;

            prop.ratio = 0;
            destList.Add(prop);

            for (int j = 0; j < spLen; j++)
            {
                if (prop.propKey == spl[j].propKey)
                {
                    prop.ratio = spl[j].ratio;
                    prop.additionalValue = spl[j].additionalValue;
                }
            }
        }

        return destList;
    }

    /// <summary>
    /// Grows jb_cvs to at least one html row per prop by cloning jb_shuxing1; it never removes
    /// rows, so surplus rows are left for SetJBSX to hide.
    /// </summary>
    void CheckJBSXNode(List<Prop> list)
    {
        UECanvas temp = mJBCanvas.GetUI("jb_cvs") as UECanvas;

        int srcCount = list.Count;
        int child = temp.NumChildren;

        if (child < srcCount)
        {
            int count = srcCount - child;

            UETextBoxHtml shuxing = temp.GetUI("jb_shuxing1") as UETextBoxHtml;
            shuxing.RichTextLayer.SetAnchor(RichTextAnchor.MIDDLE);

            for (int i = 0; i < count; i++)
            {
                UETextBoxHtml newShuXing = shuxing.Clone() as UETextBoxHtml;
                newShuXing.RichTextLayer.SetAnchor(RichTextAnchor.MIDDLE);
                temp.AddChild(newShuXing);
            }
        }
    }

    /// <summary>
    /// Same growth rule as the list overload, driven by a plain count.
    /// </summary>
    void CheckJBSXNode(int count)
    {
        UECanvas temp = mJBCanvas.GetUI("jb_cvs") as UECanvas;
        int srcCount = count;
        int child = temp.NumChildren;

        if (child < srcCount)
        {
            int addcount = srcCount - child;

            UETextBoxHtml shuxing = temp.GetUI("jb_shuxing1") as UETextBoxHtml;
            shuxing.RichTextLayer.SetAnchor(RichTextAnchor.MIDDLE);

            for (int i = 0; i < addcount; i++)
            {
                UETextBoxHtml newShuXing = shuxing.Clone() as UETextBoxHtml;
                newShuXing.RichTextLayer.SetAnchor(RichTextAnchor.MIDDLE);
                temp.AddChild(newShuXing);
            }
        }
    }

    /// <summary>
    /// Fills one html row per prop, stacking each row at the running sum of the previous rows'
    /// content heights and hiding leftover rows. mJBCanvas is then sized to that sum plus jb_cvs's
    /// offset. A null or empty list hides the whole section.
    /// </summary>
    void SetJBSX(List<Prop> ml)
    {
        var propList = ml;

        var cvs = mJBCanvas.GetUI("jb_cvs") as UECanvas;

        if (propList != null && propList.Count > 0)
        {
            mJBCanvas.Visible = true;

            int count = propList.Count;
            // Must run before GetChildren so the child list already holds enough rows for every
            // prop.
            CheckJBSXNode(propList);

            float height = 0;

            var child = cvs.GetChildren();
            int childCount = cvs.NumChildren;

            for (int i = 0; i < childCount; i++)
            {
                if (i < count)
                {
                    UETextBoxHtml html = child[i] as UETextBoxHtml;
                    html.Y = height;
                    child[i].Visible = true;

                    string format = TextConstant.PropTypeToString(propList[i].propKey);

                    //没有加成属性
                    if (propList[i].ratio == 0 && propList[i].additionalValue == 0)
                    {
                        format = TextConstant.PropTypeToString(propList[i].propKey);

                        AttributedString atr = new AttributedString();
                        string text = string.Format(format, propList[i].propValue);
                        string mtext = TextConstant.GetValue(TextConstantName.ZBXX_JCSX);
                        string finaltext = string.Format(mtext, text);

                        // The formatted text is parsed as XML and decoded into an attributed
                        // string, so the text templates must form well-formed markup once the
                        // values are filled in.
                        XmlDocument finaldoc = XmlUtil.FromString(finaltext);
                        atr.Append(UIEditor.Instance.DecodeAttributedString(finaldoc));
                        html.RichTextLayer.SetString(atr);
                    }
                    else
                    {
                        format = TextConstant.PropTypeToString(propList[i].propKey);

                        AttributedString atr = new AttributedString();

                        string text = string.Format(format, "");
                        string mtext = TextConstant.GetValue(TextConstantName.ZBXX_JCSXMB);
                        float factor = (float)propList[i].ratio / 100;
                        // Example: value 150, ratio 15 and bonus 5 give factor 0.15 and (int)(150
                        // × 1.15) = 172 (172.5 truncated), plus 5 makes 177. The bonus text reads
                        // "15%+5"; with ratio 0 and bonus 5 it is just "5" and the total is 155.
                        int sum = (int)(propList[i].propValue * (1 + factor)) + propList[i].additionalValue;

                        string addpro = null;
                        int addpercent = propList[i].ratio;

                        switch (addpercent)
                        {
                            case 0:
                                //只有附加属性
                                addpro = (propList[i].additionalValue) + "";
                                break;
                            default:
                                //有附加属性，有百分比属性
                                addpro = addpercent + "%" + "+" + propList[i].additionalValue;
                                break;
                        }

                        string finaltext = string.Format(mtext, text, sum, addpro);
                        XmlDocument finaldoc = XmlUtil.FromString(finaltext);
                        atr.Append(UIEditor.Instance.DecodeAttributedString(finaldoc));
                        html.RichTextLayer.SetString(atr);
                    }

                    // Content height is read after SetString, so each row's height reflects the
                    // text just set.
                    height += html.RichTextLayer.ContentHeight;
                }
                else
                {
                    child[i].Visible = false;
                }
            }

            // The section's height includes jb_cvs's Y offset, so the text area keeps its place
            // under whatever sits above it in the section.
            mJBCanvas.setSize(mJBCanvas.Width, height + cvs.Y);
        }
        else
        {
            mJBCanvas.Visible = false;
        }
    }

    //计算基本属性Canvas的高度
    void CalJBCanvasHeight()
    {
        float height = 0;
        var child = mJBCanvas.GetChildren();
        int childCount = mJBCanvas.NumChildren;

        Rectangle2D rect = null;

        for (int i = 0; i < childCount; i++)
        {
            if (child[i] is UETextBoxHtml)
            {
                UETextBoxHtml html = child[i] as UETextBoxHtml;
                if (html != null)
                {
                    height += html.RichTextLayer.ContentHeight;
                }
            }
            else
            {
                rect = child[i].Bounds;
                if (rect != null)
                {
                    height += rect.height;
                }
            }
        }

        mJBCanvas.setSize(mJBCanvas.Width, height);
    }

    /// <summary>
    /// Lays out extra props two per row: each even index starts a new row and adds one label
    /// height. For three props the rows come out at Y 0, 0 and H, and the height is 1 + 2H. Columns
    /// come from each clone's template X, since only Y is set here.
    /// </summary>
    void SetPart3Info(GEquipItem prop)
    {
        var cvs = mXLCanvas.GetUI("ew_cvs") as UECanvas;
        List<ExtraProp> ml = prop.extraPropList;

        if (prop.extraPropList != null && prop.extraPropList.Count > 0)
        {
            mXLCanvas.Visible = true;
            int count = ml.Count;
            CheckSLSXNode(ml, cvs);

            // Starts at 1 rather than 0, so the canvas is one unit taller than the sum of its
            // rows.
            float height = 1;

            var child = cvs.GetChildren();
            int childCount = cvs.NumChildren;

            int flag = 0;

            for (int i = 0; i < childCount; i++)
            {
                if (i < count)
                {
                    UELabel peroperty = child[i] as UELabel;

                    if ((i % 2) == 0)
                    {
                        flag++;
                        height += peroperty.Height;
                    }

                    peroperty.Y = (flag - 1) * peroperty.Height;

                    peroperty.Visible = true;
                    peroperty.SetTextColor(TextConstant.GetColorByXLType(ml[i].propColorType));
                    string format = TextConstant.PropTypeToString(ml[i].propKey);
                    peroperty.Text = String.Format(format, ml[i].propValue);
                }
                else
                {
                    child[i].Visible = false;
                }
            }

            cvs.setSize(cvs.Width, height);

            mXLCanvas.setSize(mXLCanvas.Width, height + cvs.Y);
        }
        else
        {
            mXLCanvas.Visible = false;
        }
    }

    /// <summary>
    /// Each new label is cloned from ew_shuxing1 or ew_shuxing2 by the parity of its final index,
    /// so it inherits that column's X. For example, with 2 existing children and 5 props, the
    /// clones at index 2, 3 and 4 come from shuxing1, shuxing2 and shuxing1.
    /// </summary>
    void CheckSLSXNode(List<ExtraProp> list, UECanvas cvs)
    {
        int srcCount = list.Count;
        int child = cvs.NumChildren;

        if (child < srcCount)
        {
            int count = srcCount - child;

            for (int i = 0; i < count; i++)
            {
                string uuid = ((i + child) % 2 == 0) ? "ew_shuxing1" : "ew_shuxing2";
                UELabel shuxing = cvs.GetUI(uuid) as UELabel;
                UELabel lb = shuxing.Clone() as UELabel;
                cvs.AddChild(lb);
            }
        }
    }

    /// <summary>
    /// Same column-alternating growth as the ExtraProp overload, driven by an int list's count.
    /// </summary>
    void CheckSLSXNode(List<int> list, UECanvas cvs)
    {
        int srcCount = list.Count;
        int child = cvs.NumChildren;

        if (child < srcCount)
        {
            int count = srcCount - child;

            for (int i = 0; i < count; i++)
            {
                string uuid = ((i + child) % 2 == 0) ? "ew_shuxing1" : "ew_shuxing2";
                UELabel shuxing = cvs.GetUI(uuid) as UELabel;
                UELabel lb = shuxing.Clone() as UELabel;
                cvs.AddChild(lb);
            }
        }
    }

    /// <summary>
    /// Renders each additional-prop string as HTML rich text in its own row, stacked by content
    /// height, and hides the rows it does not need. The section is hidden when the list is null or
    /// empty.
    /// </summary>
    void SetPart4Info(GEquipItem prop)
    {
        List<string> ml = prop.AdditionalPropList;
        if (ml != null && ml.Count > 0)
        {
            mFJCanvas.Visible = true;
            CheckFJHtmlNode(ml);

            float height = 0;

            var cvs = mFJCanvas.GetUI("fj_cvs") as UECanvas;
            var child = cvs.GetChildren();
            int childCount = cvs.NumChildren;
            int count = ml.Count;

            UETextBoxHtml html = null;

            for (int i = 0; i < childCount; i++)
            {
                html = child[i] as UETextBoxHtml;

                if (i < count)
                {
                    html.Y = height;
                    html.Visible = true;
                    RichTextHtml rich = new RichTextHtml(html);
                    rich.SetHtmlRichText(ml[i], "", "", "", false);
                    height += html.RichTextLayer.ContentHeight;
                }
                else
                {
                    html.Visible = false;
                }
            }

            mFJCanvas.setSize(mFJCanvas.Width, cvs.Y + height);
        }
        else
        {
            mFJCanvas.Visible = false;
        }
    }

    /// <summary>
    /// Grows fj_cvs to one html box per string by cloning html_fjsx, with middle anchoring; surplus
    /// boxes are hidden later rather than removed.
    /// </summary>
    void CheckFJHtmlNode(List<string> list)
    {
        UECanvas cvs = mFJCanvas.GetUI("fj_cvs") as UECanvas;

        int srcCount = list.Count;
        int child = cvs.NumChildren;

        if (child < srcCount)
        {
            int count = srcCount - child;

            UETextBoxHtml html = cvs.GetUI("html_fjsx") as UETextBoxHtml;
            html.RichTextLayer.SetAnchor(RichTextAnchor.MIDDLE);
            UETextBoxHtml temp = null;

            for (int i = 0; i < count; i++)
            {
                temp = html.Clone() as UETextBoxHtml;
                temp.RichTextLayer.SetAnchor(RichTextAnchor.MIDDLE);
                cvs.AddChild(temp);
            }
        }
    }

    /// <summary>
    /// Same growth rule as the list overload, driven by a plain count.
    /// </summary>
    void CheckFJHtmlNode(int count)
    {
        UECanvas temp = mFJCanvas.GetUI("fj_cvs") as UECanvas;
        int srcCount = count;
        int child = temp.NumChildren;

        if (child < srcCount)
        {
            int addcount = srcCount - child;

            UETextBoxHtml html = temp.GetUI("html_fjsx") as UETextBoxHtml;
            html.RichTextLayer.SetAnchor(RichTextAnchor.MIDDLE);
            UETextBoxHtml addtemp = null;

            for (int i = 0; i < addcount; i++)
            {
                addtemp = html.Clone() as UETextBoxHtml;
                addtemp.RichTextLayer.SetAnchor(RichTextAnchor.MIDDLE);
                temp.AddChild(addtemp);
            }
        }
    }

    /// <summary>
    /// Only a CharactorEquipPanelInfo shows inlays; any other item hides the whole inlay section.
    /// Its combatEffect also overwrites the value text SetPart1Info wrote, without changing that
    /// label's visibility.
    /// </summary>
    void SetPart5Info(GEquipItem equip)
    {
        if (equip is CharactorEquipPanelInfo)
        {
            CharactorEquipPanelInfo peq = equip as CharactorEquipPanelInfo;

            mEquipCombet.Text = "" + peq.combatEffect;

            List<RuneHoleProp> list = peq.runeHoleList;

            List<DisplayNode> chilist = mXQCanvas.GetChildren() as List<DisplayNode>;
            int count = chilist.Count;
            UECanvas subcvs = null;
            UECanvas smallcvs = null;

            //第一步,清空组内UI
            for (int i = 0; i < count; i++)
            {
                subcvs = chilist[i] as UECanvas;
                smallcvs = subcvs.GetUI("xq_iconbox1") as UECanvas;
                smallcvs.RemoveAllChildren(true);
                subcvs.Visible = false;
            }

            int listcount = list.Count;

            if (listcount > 0)
            {
                mXQRoot.Visible = true;

                for (int i = 0; i < listcount; i++)
                {
                    // holeIndex is used directly as an index into mXQCanvas's children, so it must
                    // be lower than the number of groups built at load.
                    byte index = list[i].holeIndex;
                    subcvs = chilist[index] as UECanvas;
                    this.SetXQGroupInfo(subcvs, list[i]);
                }

                // The number of grid rows: up to two holes fit in one row, and three or more need
                // two. For three holes, the height is mXQCanvas.Y plus two group heights, using
                // the last filled group's height as the row height.
                int v = 1;

                if (listcount > 2)
                {
                    v = 2;
                }

                mXQRoot.setSize(mXQRoot.Width, mXQCanvas.Y + subcvs.Height * v);
            }
            else
            {
                mXQRoot.Visible = false;
            }
        }
        else
        {
            mXQRoot.Visible = false;
        }
    }

    /// <summary>
    /// Clones count groups using the same column and row placement rule as the three-clone
    /// overload.
    /// </summary>
    void InitXQCanvas(int count, UECanvas canvas)
    {
        UECanvas groupcvs = canvas.GetUI("xqgroup") as UECanvas;

        for (int i = 0; i < count; i++)
        {
            UECanvas temp = groupcvs.Clone() as UECanvas;
            canvas.AddChild(temp);

            if (i % 2 == 0)
            {
                temp.X = groupcvs.X + temp.Width;
            }

            if (i > 0)
            {
                temp.Y = groupcvs.Y + groupcvs.Height;
            }
        }
    }

    /// <summary>
    /// Shows a group with the hole's icon, when it has one, and the first of its props formatted as
    /// text. A hole with no props shows the ZBXX_WXQ text instead. The icon box was emptied in
    /// SetPart5Info, so only one icon sits in it at a time.
    /// </summary>
    void SetXQGroupInfo(UECanvas canvas, RuneHoleProp prop)
    {
        canvas.Visible = true;
        UECanvas cvs = canvas.GetUI("xq_iconbox1") as UECanvas;
        UELabel shuxing = canvas.GetUI("xq_shuxing1") as UELabel;

        if (!string.IsNullOrEmpty(prop.holeIcon))
        {
            // The image is built from the holeIcon name together with the rune icon folder and the
            // .png extension.
            Image imgBox = MFUICommon.CreateImage(prop.holeIcon, "/Icon/fuwenlei/", ".png");

            UIImageBox temp = new UIImageBox();

            if (temp != null)
            {
                temp.SetImage(imgBox, new Rectangle2D(imgBox.Width, imgBox.Height));
                cvs.AddChild(temp);
            }
        }

        if (prop.propList != null && prop.propList.Count > 0)
        {
            string format = TextConstant.PropTypeToString(prop.propList[0].propKey);

            shuxing.Text = string.Format(format, prop.propList[0].propValue);
        }
        else
        {
            shuxing.Text = TextConstant.GetValue(TextConstantName.ZBXX_WXQ);
        }
    }

    /// <summary>
    /// Places the additional section directly under the base section, or the inlay section there
    /// when there is no additional section. When both are visible, only mFJCanvas is moved and
    /// mXQRoot keeps its current Y. The lowest visible section, checked in the order inlay, then
    /// additional, then base, sets the scroll content height.
    /// </summary>
    void ResetPosition()
    {
        if (mFJCanvas.Visible)
        {
            AppenToJBCanvas(mFJCanvas);
        }
        else if (mXQRoot.Visible)
        {
            AppenToJBCanvas(mXQRoot);
        }

        if (mXQRoot.Visible)
        {
            SetMainCvsSize(mXQRoot);
        }
        else if (mFJCanvas.Visible)
        {
            SetMainCvsSize(mFJCanvas);
        }
        else
        {
            SetMainCvsSize(mJBCanvas);
        }
    }

    private void AppenToJBCanvas(UECanvas canvas)
    {
        canvas.Y = mJBCanvas.Y + mJBCanvas.Height;
    }

    private void AppenToXLCanvas(UECanvas canvas)
    {
        canvas.Y = mXLCanvas.Y + mXLCanvas.Height;
    }

    /// <summary>
    /// Sizes the scroll content to the bottom edge of the given section, then derives the root
    /// height from the scroll pan's Y plus that content height plus ROOT_EXPEND_HEIGHT.
    /// </summary>
    void SetMainCvsSize(UECanvas canvas)
    {
        mScrlBase.setSize(mScrlBase.Width, canvas.Y + canvas.Height);

        SetBGSize(mRoot.Width, mScrollPan.Y + mScrlBase.Height + ROOT_EXPEND_HEIGHT);
    }

    void ResetScrollPan()
    {
        // ContentHeight is set before Initialize so the pan sets itself up with the new height.
        // Scrolling is then turned off when the view is taller than the content.
        mScrollPan.ContentHeight = mScrlBase.Height;
        mScrollPan.Initialize();

        if (mScrollPan.ScrollRect.height > mScrlBase.Height)
        {
            mScrollPan.Enable = false;
        }
        else
        {
            mScrollPan.Enable = true;
        }
    }

    /// <summary>
    /// 设置套装显示的方向
    /// </summary>
    public void SetSuitDir(SUIT_DIR dir)
    {
        mDir = dir;
    }

    /// <summary>
    /// 装备通用接口
    /// </summary>
    public void SetInfo(GoodItemBase itemInfo)
    {
        // A direct cast, so an argument that is not a GEquipItem throws instead of reaching the
        // null check, which only catches a null argument.
        var item = (GEquipItem)itemInfo;

        if (item == null)
        {
            return;
        }

        // The Set steps fill the sections and set their heights; ResetPosition and ResetScrollPan
        // must come after them because they read those heights and visibility flags.
        SetPart1Info(item);
        SetPart2Info(item);
        SetPart4Info(item);
        SetPart5Info(item);

        ResetPosition();
        ResetScrollPan();

        // An item with suitId 0 leaves any suit panel from an earlier item in place; HideSuitPanel
        // is what detaches it.
        if (item.suitId > 0)
            ShowSuitPanel(item, itemInfo.source);
    }

    /// <summary>
    /// 背包装备接口
    /// </summary>
    /// <param name="itemData"></param>
    public void SetInfo(ItemBase itemData)
    {
        // Returns early for anything that is not an EquipItem; otherwise it only re-runs the
        // layout and scroll steps on the sections as they currently stand.
        var equip = itemData as EquipItem;

        if (equip == null)
        {
            return;
        }

        ResetPosition();
        ResetScrollPan();
    }

    /// <summary>
    /// Replaces the header icon with one built from network item data, without the stack count, in
    /// the same way SetPart1Info does.
    /// </summary>
    void SetIcon(ItemBaseNetData itemData)
    {
        MFItemNew temp = new MFItemNew(itemData);
        temp.SetIsShowNum(false);
        mEquipIcon.RemoveAllChildren(true);
        mEquipIcon.AddChild(temp);
    }

    /// <summary>
    /// 显示套装面板
    /// </summary>
    /// <param name="equip"></param>
    /// <param name="source"></param>
    private void ShowSuitPanel(GEquipItem equip, byte source)
    {
        if (mSuitPanel == null)
        {
            // mName is set only when the panel is created, so it keeps the name of the item that
            // first needed the panel.
            mSuitPanel = new EquipSuitInfoPanel();
            mSuitPanel.mName = equip.name;
        }
        mSuitPanel.SetEquipItem(equip, source);
        // Left puts the panel's right edge at the root's X, so the panel sits just outside the
        // root's left side; Right puts its left edge at the root's right side. Both line up with
        // the root's top.
        if (mDir == SUIT_DIR.Left)
        {
            mSuitPanel.X = -mSuitPanel.Bounds.width + mRoot.X;
        }
        else
        {
            mSuitPanel.X = mRoot.Bounds.width + mRoot.X;
        }
        mSuitPanel.Y = mRoot.Y;
        mRoot.AddChild(mSuitPanel);
    }

    /// <summary>
    /// 隐藏套装面板
    /// </summary>
    public void HideSuitPanel()
    {
        // Clears the suit items cached in SuitDataSystem for both the character and the pack, then
        // detaches the panel but keeps the instance for the next ShowSuitPanel call.
        SuitDataSystem system = GameSystem.GetGameSystem<SuitDataSystem>();
        if (system != null)
        {
            if (system.GetCharacterGSuitItem != null)
                system.GetCharacterGSuitItem = null;

            if (system.GetPackGSuitItem != null)
                system.GetPackGSuitItem = null;
        }

        if (mSuitPanel != null)
        {
            mSuitPanel.RemoveFromParent(false);
        }
    }

    /// <summary>
    /// 是不是显示角色身上item的识别符
    /// </summary>
    /// <param name="flag"></param>
    public void SetIsCharacterEquip(bool flag)
    {
        mImgYZB.Visible = flag;
    }

    /// <summary>
    /// 设置背景大小
    /// </summary>
    /// <param name="w"></param>
    /// <param name="h"></param>
    public void SetBGSize(float w, float h)
    {
        // The height is capped at the screen height, so a long item shows a screen-tall tooltip
        // and relies on the scroll pan. Example: with h 572, a background at Y 10 gets height 572
        // − 62 − 10 = 500.
        if (h > MFUISystem.UIStage.SCREEN_HEIGHT)
        {
            h = MFUISystem.UIStage.SCREEN_HEIGHT;
        }

        mImgBG.setSize(mImgBG.Width, h - IMG_EXPEND_HEIGHT - mImgBG.Y);

        mRoot.setSize(w, h);
        Bounds = new Rectangle2D(mRoot.Bounds);
    }
}

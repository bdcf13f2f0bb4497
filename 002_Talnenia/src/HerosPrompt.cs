/*
 * Turns server Messages into on-screen prompts. The static entry points route through a lazily
 * created instance: tryGetStrAndType maps msg.id through promptMap to a language text id and a
 * display type, fills the text's placeholders from msg.strParam, and prompt picks the UI for that
 * type, from a chat line or notice to alerts with localized buttons. PromptWithData instead builds
 * a new-stuff tip from one data object, and TryGetStr formats text using msg.id directly as a
 * language id.
 */
using Talnenia.Net;
using CommonUI;
using CommonUI.Action;
using UnityEngine;
using CommonAI;
using System.Collections.Generic;


public class HerosPrompt
{
    private static HerosPrompt instance;
    private static MFAlertEventHandler onOkWait = null;
    private static ActionBase.ActionFinishHandler onCountDownOkWait = null;
    private static MFAlertEventHandler onCancelWait = null;

    public HerosPrompt()
    {
    }

    /// <summary>
    /// Created on first use; the instance keeps no state, so it only gives the static methods
    /// access to the private helpers.
    /// </summary>
    private static HerosPrompt Instance
    {
        get
        {
            if (instance == null)
                instance = new HerosPrompt();

            return instance;
        }
    }

    /// <summary>
    /// Prompts the specified message.
    /// </summary>
    /// <param name="msg">The message.</param>
    public static PromptType Prompt(Talnenia.Net.Message msg, MFAlertEventHandler onOk = null, MFAlertEventHandler onCancel = null,
        bool forceRecordState = false)
    {
        string tempStr;
        int displayType;

        // On a failed lookup tempStr holds an error text and displayType is 2, unless promptMap
        // had an entry, in which case that entry's type is kept.
        bool hasStr = Instance.tryGetStrAndType(msg, out tempStr, out displayType);

        // A null message gives id -1; prompt passes the id, as text, to the no-more-prompt alert
        // variants.
        int _promptId = (msg == null) ? -1 : msg.id;
        PromptType type = PromptType.UnKnown;

        // Table values outside PromptType become UnKnown, which prompt's switch sends to its
        // default error notice.
        if (System.Enum.IsDefined(typeof(PromptType), displayType))
        {
            type = (PromptType)displayType;
        }

        // A failed lookup normally shows its error as a tip, but a tip has no buttons; if the
        // caller supplied a callback, an OK/Cancel alert is shown instead so the callback can
        // still run. The returned type stays Tips.
        if (!hasStr && type == PromptType.Tips)
        {
            if (onOk != null || onCancel != null)
            {
                Instance.prompt(_promptId, tempStr, PromptType.AlertCancelOk, onOk, onCancel, forceRecordState);
                return type;
            }
        }
        Instance.prompt(_promptId, tempStr, type, onOk, onCancel, forceRecordState);

        return type;
    }


    /// <summary>
    /// Shows a new stuff tip built from the message text and the single data parameter;
    /// a message of any other display type shows a wrong display type alert.
    /// </summary>
    public static PromptType PromptWithData(Talnenia.Net.Message msg, params object[] varParams)
    {
        GetNewStuffTip tip = null;

        string resultTips;
        int displayType;
        // The lookup result is not checked: on failure resultTips holds the error text and goes
        // into the tip as is.
        bool hasStr = Instance.tryGetStrAndType(msg, out resultTips, out displayType);

        int _promptId = (msg == null) ? -1 : msg.id;
        PromptType type = PromptType.UnKnown;

        if (System.Enum.IsDefined(typeof(PromptType), displayType))
        {
            type = (PromptType)displayType;
        }

        // Any other type shows a fixed alert with localized OK and Cancel labels and no callbacks;
        // the message text itself is not shown.
        if (type != PromptType.GetNewStuff)
        {
            ADictionary<int, string> promptMap = ItemManager.getInstance.gameDictMap.getValue("promptButton", "gameDictMap1");
            string okStr = promptMap != null ? promptMap.getValue((int)PromptButtonSetting.OK, "gameDictMap2") : "OK";
            string cancelStr = promptMap != null ? promptMap.getValue((int)PromptButtonSetting.Cancel, "gameDictMap2") : "Cancel";

            MFUIAlertManager.Instance.ShowAlert(string.Empty, "Wrong DisplayType!", okStr, null, cancelStr, null, null, false);
            return type;
        }
        else
        {
            // Exactly one data object is expected. Its runtime type is tested in the order below;
            // with no match, or a different count, tip stays null, nothing is shown, and
            // GetNewStuff is still returned.
            if (varParams != null && varParams.Length == 1)
            {
                if (varParams[0] is PackItem)
                {
                    tip = new GetNewStuffTip();
                    tip.OpenEquipInfo(resultTips, varParams[0] as PackItem);
                }
                else if (varParams[0] is TitleInfo)
                {
                    tip = new GetNewStuffTip();
                    tip.OpenTitleInfo(resultTips, varParams[0] as TitleInfo);
                }
                else if (varParams[0] is GetNewStuffTipHelper.NewSkillInfo)
                {
                    tip = new GetNewStuffTip();
                    tip.OpenSkillInfo(resultTips, (GetNewStuffTipHelper.NewSkillInfo)varParams[0]);
                }
                else if (varParams[0] is GetNewStuffTipHelper.NewStrongerInfo)
                {
                    tip = new GetNewStuffTip();
                    tip.OpenStronger(resultTips, (GetNewStuffTipHelper.NewStrongerInfo)varParams[0]);
                }
            }

            if (tip != null)
            {
                // The tip is handed to the main city HUD rather than shown directly.
                MFUIMainCityHUD.Instance.AddRCTip(tip);
            }
            return type;
        }
    }

    public static bool TryGetStrFromMessage(Talnenia.Net.Message msg, out string result)
    {
        int displayType;
        return Instance.tryGetStrAndType(msg, out result, out displayType);
    }

    /// <summary>
    /// Unlike tryGetStrAndType, this treats msg.id itself as the language text id with no promptMap
    /// step. It returns true only when the text was found and formatted; every failure leaves an
    /// error text in displayText.
    /// </summary>
    public static bool TryGetStr(Talnenia.Net.Message msg, out string displayText)
    {
        displayText = string.Empty;

        if (msg != null)
        {
            try
            {
                if (ItemManager.getInstance.languageMap.ContainsKey(msg.id))
                {
                    displayText = ItemManager.getInstance.getLanguageText(msg.id);

                    if (msg.strParam != null && msg.strParam.Length > 0)
                    {
                        List<string> varStrList = new List<string>();

                        // consider to save the regex for efficiency
                        System.Text.RegularExpressions.Regex regex
                            = new System.Text.RegularExpressions.Regex(@"\[([.\s\S]*),([.\s\S]*)\]",
                                System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                        // Each parameter may be a '[value,flag]' token. The greedy groups split at
                        // the last comma, so '[a,b,1]' gives 'a,b' and '1', and the match runs
                        // from the first '[' to the last ']'.
                        for (int i = 0; i < msg.strParam.Length; i++)
                        {
                            if (msg.strParam[i] != null)
                            {
                                System.Text.RegularExpressions.MatchCollection match = regex.Matches(msg.strParam[i]);

                                if (match.Count > 0)
                                {
                                    System.Text.RegularExpressions.GroupCollection group = match[0].Groups;
                                    int tmpInt = 0;

                                    // Flag 1 means the value is a language id, so '[12,1]' becomes
                                    // language text 12. Any other flag, or one that is not a
                                    // number, keeps the value itself, so '[Sword,0]' gives
                                    // 'Sword'.
                                    if (int.TryParse(group[2].Value, out tmpInt) && tmpInt == 1)
                                    {
                                        // Flag 1 with an unknown or non-numeric id falls through
                                        // and adds an empty string.
                                        if (int.TryParse(group[1].Value, out tmpInt) && ItemManager.getInstance.languageMap.ContainsKey(tmpInt))
                                        {
                                            varStrList.Add(ItemManager.getInstance.getLanguageText(tmpInt));
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        varStrList.Add(group[1].Value);
                                        continue;
                                    }
                                }
                                else
                                {
                                    // A parameter with no bracket token is used verbatim.
                                    varStrList.Add(msg.strParam[i]);
                                    continue;
                                }
                            }

                            // Null parameters and unresolved ids still add an entry, so
                            // placeholder {n} always lines up with strParam[n].
                            varStrList.Add(string.Empty);
                        }

                        // A placeholder index beyond the list makes string.Format throw; the catch
                        // below turns that into an error text.
                        displayText = string.Format(displayText, varStrList.ToArray());
                    }

                    // Also true when there are no parameters; the text is then returned
                    // unformatted, braces included.
                    return true;
                }
                else
                {
                    displayText = "Error:Unknown language id";
                }
            }
            catch (System.Exception)
            {
                displayText = "Error:Failed to format message";
            }
        }
        else
        {
            displayText = "Error:Message can't be left empty!";
        }

        return false;
    }

    /// <summary>
    /// Same placeholder filling as TryGetStr, but the language id and display type come from the
    /// promptMap row for msg.id.
    /// </summary>
    private bool tryGetStrAndType(Talnenia.Net.Message msg, out string displayText, out int displayType)
    {
        // default GM mail tips
        displayText = string.Empty;
        // Stays 2 when msg is null or has no promptMap row, so the error text is shown with that
        // type.
        displayType = 2;

        if (msg != null)
        {
            if (ItemManager.getInstance.promptMap.ContainsKey(msg.id))
            {
                try
                {
                    PromptCsv prompt = ItemManager.getInstance.promptMap.getValue(msg.id, "promptMap");
                    // Set before the language check, so a row whose text id is missing still gives
                    // its own type with the error text.
                    displayType = prompt.displayType;

                    if (ItemManager.getInstance.languageMap.ContainsKey(prompt.promptText))
                    {
                        displayText = ItemManager.getInstance.getLanguageText(prompt.promptText);

                        if (msg.strParam != null && msg.strParam.Length > 0)
                        {
                            List<string> varStrList = new List<string>();

                            // consider to save the regex for efficiency
                            System.Text.RegularExpressions.Regex regex = 
                                new System.Text.RegularExpressions.Regex(@"\[([^,]*),([^,]*)\]", 
                                    System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                            // This pattern forbids commas inside both groups: '[12,1]' still gives
                            // '12' and '1', but '[a,b,1]' matches nothing and is passed through
                            // whole, unlike in TryGetStr.
                            for (int i = 0; i < msg.strParam.Length; i++)
                            {
                                if (msg.strParam[i] != null)
                                {
                                    System.Text.RegularExpressions.MatchCollection match = regex.Matches(msg.strParam[i]);

                                    if (match.Count > 0)
                                    {
                                        System.Text.RegularExpressions.GroupCollection group = match[0].Groups;
                                        int tmpInt = 0;

                                        if (int.TryParse(group[2].Value, out tmpInt) && tmpInt == 1)
                                        {
                                            if (int.TryParse(group[1].Value, out tmpInt) && ItemManager.getInstance.languageMap.ContainsKey(tmpInt))
                                            {
                                                varStrList.Add(ItemManager.getInstance.getLanguageText(tmpInt));
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            varStrList.Add(group[1].Value);
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        varStrList.Add(msg.strParam[i]);
                                        continue;
                                    }
                                }

                                varStrList.Add(string.Empty);
                            }

                            displayText = string.Format(displayText, varStrList.ToArray());
                        }

                        return true;
                    }
                    else
                    {
                        displayText = "Error:Unknown language id";
                    }
                }
                catch (System.Exception)
                {
                    displayText = "Error:Failed to format message";
                }
            }
            else
            {
                displayText = "Error:Unknown message";
            }
        }
        else
        {
            displayText = "Error:Message can't be left empty!";
        }

        return false;
    }

    /// <summary>
    /// Button labels are read from the promptButton game dictionary on every call; when it is
    /// missing, English literals are used. The type alone decides the UI, and callbacks reach only
    /// the alert cases that take them.
    /// </summary>
    private void prompt(int promptId, string displayText, PromptType displayType, MFAlertEventHandler onOk, MFAlertEventHandler onCancel,
        bool forceRecordState)
    {
        ADictionary<int, string> promptMap = ItemManager.getInstance.gameDictMap.getValue("promptButton", "gameDictMap1");
        string okStr = promptMap != null ? promptMap.getValue((int)PromptButtonSetting.OK, "gameDictMap2") : "OK";
        string cancelStr = promptMap != null ? promptMap.getValue((int)PromptButtonSetting.Cancel, "gameDictMap2") : "Cancel";

        switch (displayType)
        {
            // The text goes back through the game's receive handler as a chat response, so it
            // reaches chat the same way a server message would.
            case PromptType.Chat:
                GameSystem.RecvDataEventHandler(
                    new GlobalChatResponse() { roleId = -1, chatContent = displayText, channel = 255 });
                break;
            case PromptType.Tips:
                MFUIAlertManager.Instance.ShowNotifyView(displayText, 1.0f);
                break;
            case PromptType.AlertOk:
                MFUIAlertManager.Instance.ShowAlert(string.Empty, displayText, okStr, onOk, true);
                break;
            // The prompt id, as text, is the key given to ShowAlertAndTips together with
            // forceRecordState.
            case PromptType.AlertOkNoMorePrompt:
                MFUIAlertManager.Instance.ShowAlertAndTips(displayText, promptId.ToString(),
                    okStr, onOk, forceRecordState);
                break;
            case PromptType.AlertCancelOk:
                MFUIAlertManager.Instance.ShowAlert(string.Empty, displayText, okStr, onOk, cancelStr, onCancel);
                break;
            case PromptType.AlertCancelOkNoMorePrompt:
                MFUIAlertManager.Instance.ShowAlertAndTips(displayText, promptId.ToString(),
                    okStr, onOk, cancelStr, onCancel, forceRecordState);
                break;
            // The OK button is relabelled Charge and opens the VIP recharge panel; the caller's
            // onOk is not used here.
            case PromptType.AlertCancelCharge:
                promptMap = ItemManager.getInstance.gameDictMap.getValue("promptButton", "gameDictMap1");
                okStr = promptMap != null ? promptMap.getValue((int)PromptButtonSetting.Charge, "gameDictMap2") : "Charge";
                MFUIAlertManager.Instance.ShowAlert(string.Empty, displayText, okStr,
                    delegate(MFUIAlertViewNew T)
                    {
                        VIPSystem _vipSystem = GameSystem.GetGameSystem<VIPSystem>();
                        _vipSystem.OpenRechargePanel();
                    }
                    , cancelStr, onCancel);
                break;
            case PromptType.AlertCancelOkDelay1MinClose:
                MFUIAlertManager.Instance.ShowAlert(string.Empty, displayText, okStr, onOk, cancelStr, onCancel);
                // A delay action with Duration 60 is added to the shared alert view; when it
                // finishes, the view is closed if the finishing component is an MFUIAlertViewNew.
                DelayAction delay = new DelayAction();

                delay.Duration = 60;
                delay.ActionFinishCallBack = delegate(IActionCompment A)
                {
                    MFUIAlertViewNew xAlert = A as MFUIAlertViewNew;

                    if (xAlert != null)
                    {
                        xAlert.CloseAlertViewNew();
                    }
                };
                MFUIAlertManager.Instance.AlertView.AddAction(delay);
                break;
            case PromptType.AlertCancelOkDelay30SecClose:
                MFUIAlertManager.Instance.ShowAlertDelay30Sec(string.Empty, displayText, okStr, onOk, cancelStr, onCancel,
                    false, null);
                break;
            case PromptType.AlertCancelOkDiamondDesc:
                MFUIAlertManager.Instance.ShowAlertAndDiamond(string.Empty, displayText, okStr, onOk, cancelStr, onCancel,
                    false, null);
                break;
            case PromptType.PriorityTips:
                MFUIAlertManager.Instance.ShowPriorityNotifyView(displayText);
                break;
            // As with Charge, OK gets its own label and opens the guild contribution UI instead of
            // calling onOk.
            case PromptType.AlertGuildDonate:
                promptMap = ItemManager.getInstance.gameDictMap.getValue("promptButton", "gameDictMap1");
                okStr = promptMap != null ? promptMap.getValue((int)PromptButtonSetting.GuildDonateOk, "gameDictMap2") : "Ok";
                MFUIAlertManager.Instance.ShowAlert(string.Empty, displayText, okStr,
                    delegate(MFUIAlertViewNew T)
                    {
                    MFUIGuildContribute.OpenUI();
                    }
                    , cancelStr, onCancel);
                break;
            // Reached by UnKnown and by any type without a case, showing the type name in an error
            // notice.
            default:
                MFUIAlertManager.Instance.ShowNotifyView(
                    string.Format("Error:Wrong displayType '{0}'", displayType), 1.0f);
                break;
        }
    }
}

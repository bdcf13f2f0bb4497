/// <summary>
/// Keys of the button texts in the "prompt" dictionary of gameDict.csv.
/// </summary>
public enum PromptButtonSetting
{
    OK = 1,
    Cancel,
    Charge,
    GuildDonateOk,
}

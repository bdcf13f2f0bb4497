/// <summary>
/// Whether an alert with a "do not prompt again" box is still shown, kept per alert id in the options.
/// </summary>
public enum PromptEnum
{
    Prompt = 0,
    NoPrompt,
    DontPrompt,
    DontPromptAndCancel,
    Silent,
}

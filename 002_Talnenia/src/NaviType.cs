/// <summary>
/// How a task step is reached: by walking there or by an NPC dialog.
/// </summary>
public enum NaviType
{
    Navigate = 0,
    Dlg,
}

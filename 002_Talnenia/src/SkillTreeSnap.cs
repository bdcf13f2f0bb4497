/// <summary>
/// 技能树左边栏快照
/// </summary>
public class SkillTreeSnap
{
    /// <summary>
    /// 技能树状态
    /// </summary>
    public int skillTreeStatus;

    /// <summary>
    /// 技能树编号
    /// </summary>
    public int skillTreeId;

    /// <summary>
    /// 技能树名面板显示名称
    /// </summary>
    public string skillTreeNameLang;

    /// <summary>
    /// 技能树描述
    /// </summary>
    public string skillTreeDescLang;

    /// <summary>
    /// 技能树图标
    /// </summary>
    public string skillTreeIcon;

    /// <summary>
    /// 技能树底图
    /// </summary>
    public string skillTreeBanner;

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="_skillTreeCsv">技能树表格数据类</param>
    /// <param name="_skillTreeStatus">技能树状态</param>
    public SkillTreeSnap(SkillTreeCsv _skillTreeCsv, int _skillTreeStatus)
    {
        // Copies only display fields from the table. The status comes from the caller, so the
        // snapshot does not change after a later setSkillTree call.
        skillTreeId = _skillTreeCsv.skillTreeId;
        skillTreeNameLang = _skillTreeCsv.skillTreeNameLang;
        skillTreeDescLang = _skillTreeCsv.skillTreeDescLang;
        skillTreeIcon = _skillTreeCsv.skillTreeIcon;
        skillTreeBanner = _skillTreeCsv.skillTreeBanner;
        skillTreeStatus = _skillTreeStatus;
    }
}

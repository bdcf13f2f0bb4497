/// <summary>
/// 该自动生成文件，如若修改请慎重，假如logic代码中所需属性未包含，则追加修改think。切勿更改非think的property
/// </summary>
public class MFUIBattleRC
{
    #region think属性 已做接口用

	#endregion
    /// <summary>
    /// Parameterless constructor with an empty body; the class holds no state.
    /// </summary>
    public MFUIBattleRC()
    {
        
    }
}

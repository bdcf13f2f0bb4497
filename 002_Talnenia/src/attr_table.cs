/// <summary>
/// Holds one attr row as strings, filled by CsvParser from a comma-joined row in attr_data.getData.
/// attrText defaults to empty rather than null.
/// </summary>
public class attr_table
{
    
    public string id;                                                                               //属性id
    public string attrField;                                                                        //属性类型
    public string attrEnumValue;                                                                    //属性内容
    public string attrToBp;                                                                         //属性转换战斗力
    public string attrText = string.Empty;                                                          //属性描述
}

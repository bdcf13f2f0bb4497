//战力需求相关csv，主要用于战力提升提示
public class BpNeedCsv : BpNeedCsvRaw
{
}

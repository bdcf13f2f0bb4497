//副本奖励相关csv
public class DropCsv : DropCsvRaw
{
}

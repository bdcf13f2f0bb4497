//公会等级信息csv
public class GuildLevelCsv : GuildLevelCsvRaw
{
}

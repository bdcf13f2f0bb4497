//头像相关csv
public class AvataSeCsv : AvataSeCsvRaw
{
}

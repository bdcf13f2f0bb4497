//拍卖行搜索类csv
public class AuctionSearchCsv : AuctionSearchCsvRaw
{
}

/*
 * Holds one rank-list entry, read from a shared stream as an int, a long, a string, an int and a
 * string. That order is the wire layout, so the next entry in the same stream starts right after
 * the last string.
 */
using Talnenia.Net;


//封装军衔等级排行一条数据
public class HonorMilitaryRankEntity : Parserable
{
	public int rank;                                  // 等级排名
	public long roleId;                               // 玩家ID
	public string roleName;                               // 玩家名称
	public int RANK;                                  // 玩家等级
	public string mIcon;                               //军衔图标名称
	public HonorMilitaryRankEntity():base()
	{
	}

	public override void parserBytes(FieldStream stream)
	{
		this.rank = stream.readInt();
		this.roleId = stream.readLong();
		this.roleName = stream.readString();
		this.RANK = stream.readInt();
		this.mIcon = stream.readString();
	}

	public override void toBytes(FieldStream stream)
	{
	}

}

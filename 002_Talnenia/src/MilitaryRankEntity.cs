/*
 * Holds one military rank definition: id, name, icon and then a property map prefixed by a count
 * byte, where a count of 0 leaves the map empty and a duplicate key makes Dictionary.Add throw.
 */
using Talnenia.Net;
using System.Collections.Generic;


//每个军衔等级信息
public class MilitaryRankEntity : Parserable
{
	public int id;
	public string name;
	public string icon;
	public byte propNumber;
	public Dictionary<byte, int> propList = new Dictionary<byte, int>();
	public MilitaryRankEntity():base()
	{
	}

	public override void parserBytes(FieldStream stream)
	{
		this.id = stream.readInt();
		this.name = stream.readString();
		this.icon = stream.readString();
		this.propNumber = stream.readByte();
		for(int __i = 0; __i < propNumber; __i++)
		{
			byte __key = stream.readByte();
			int __value = stream.readInt();
			propList.Add(__key, __value);
		}
	}

	public override void toBytes(FieldStream stream)
	{
	}

}

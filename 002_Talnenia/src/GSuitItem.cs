/*
 * Standalone suit record, not a GoodItemBase, holding id, talent, names and lists of suit parts
 * and suit properties.
 */
using System.Collections.Generic;
using Talnenia.Net;

public class GSuitItem
{
	public int id;

	public byte talent;

	public string talentName;

	public string name;

	public List<SuitBaseInfo> partList = new List<SuitBaseInfo>();

	public List<SuitPropInfo> propList = new List<SuitPropInfo>();
}

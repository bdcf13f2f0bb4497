/*
 * Parses a mount row's needItem string into needItemMap once, using the map's null state as the
 * done marker.
 */
using System;
using System.Collections.Generic;

public class MountDomesCsv : MountDomeCsvRaw
{	
	public Dictionary<int, int> needItemMap;
	public MountDomesCsv()
	{
		
	}
	
	public void init()
	{
		if(this.needItemMap==null){
			this.needItemMap = new Dictionary<int, int>();
			// A null needItem leaves an empty map, and later calls do not retry.
			if(this.needItem==null){
				return;
			}
			foreach (string item in this.needItem.Split(';')) {
				string[] itemKV = item.Split(',');
				this.needItemMap.Add (int.Parse (itemKV [0]), int.Parse (itemKV [1]));
			}
		}
	}
}

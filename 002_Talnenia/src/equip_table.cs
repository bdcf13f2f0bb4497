/*
 * Holds one equip row, filled from a comma-joined row by equip_data.getData. id and effect3d are
 * strings and the other stats are ints. Both lists start empty rather than null.
 */
using System.Collections.Generic;

public class equip_table
{
   	public string id;
	public int equipProf;
	public int equipPlace;
	public int equipStrenLv;
	public string effect3d;
	public int equipGroup;
	public int equipShroffCost;
	public int equipHp;
	public int equipAtk;
	public int equipDef;
	public int equipBreakDef;
	public int equipCrit;
	public int equipDecrit;
	public int equipAddDam;
	public int equipMinDam;
	public int equipHit;
	public int equipDodge;
	public int equipVamp;
	public int equipIncDamPer;
	public int equipDecDamPer;
	public List<int> equipExtraList = new List<int>();
	public List<int> equipGemList = new List<int>();
   
}

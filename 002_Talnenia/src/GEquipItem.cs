/*
 * Equipment goods entry. It adds suit, level, combat, extra-property and display fields to
 * GoodItemBase, and declares enums for bind, identify-cost and identify states. The fields
 * bindStatus, isIdentify and identifyCostType are plain bytes, not those enum types.
 */
using System.Collections.Generic;
using Talnenia.Net;

public class GEquipItem : GoodItemBase
{
	public enum BIND_STATUS
	{
		eUnBind,
		eBind,
		eGetBind
	}

	public enum IDENTIFY_COSTTYPE
	{
		eNone,
		eGlod,
		eDimond
	}

	public enum IDENTIFY_STATUS
	{
		eUnKnow,
		eKnow
	}

	public int suitId;

	public List<string> AdditionalPropList = new List<string>();

	public int level;

	public byte prof;

	public int combatEffect;

	public List<ExtraProp> extraPropList = new List<ExtraProp>();

	public string effect3DName;

	public string texture;

	public byte bindStatus;

	public byte isIdentify;

	public byte identifyCostType;

	public int identifyPrice;
}

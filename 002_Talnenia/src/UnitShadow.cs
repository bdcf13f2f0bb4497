/*
 * Attaches a shadow model to a unit and forwards idle and select states to its Shadow component.
 * Init records size and type and starts loading the shadow. It picks a red or blue force only in
 * PVP battles other than E3V0, for actor, teammate and enemy units with force 0 or 1. Until
 * ShadowOK runs, DoIdle and DoSelect do nothing.
 */
using UnityEngine;

public class UnitShadow : MonoBehaviour
{
	private GameObject shadowObject;
	private Shadow shadowCode;

    private UnitType mType;
	private UnitForce mForce;
	private Vector3 mSize = Vector3.one;

	void Start () 
	{
	}

    public void Init(BattleRes _res, float size, UnitType type,byte force)
    {
		mSize = new Vector3(size,size,size);
		mType = type;
		if (BattleAPI.Type == BattleType.PVP && BattleAPI.PType != PVPType.E3V0)
		{
			if (mType == UnitType.Unit_Actor || mType == UnitType.Unit_Teammate || mType == UnitType.Unit_Enemy)
			{
				if (force == 0)
				{
					mForce = UnitForce.Unit_Red;
				}
				else if (force == 1)
				{
					mForce = UnitForce.Unit_Blue;
				}
			}
		}
        _res.LoadGameObject("/Region/shadows.assetBundles", ShadowOK);
    }

    private void ShadowOK(Object o, BundleParameters p)
    {
        // Unity's overloaded null check makes this false once the component is destroyed, so a
        // load that finishes late is ignored.
        if (this != null && o is GameObject)
        {
            shadowObject = o as GameObject;
            shadowObject.transform.parent = gameObject.transform;
            shadowObject.transform.localPosition = Vector3.zero;
			shadowObject.transform.localEulerAngles = Vector3.zero;
			shadowObject.transform.localScale = mSize;

			shadowCode = shadowObject.GetComponent<Shadow>();
			if(shadowCode != null)
			{
				shadowCode.Init(mType,mForce);
			}
        }
    }

    public void DoIdle()
    {
        if (shadowCode != null)
        {
            shadowCode.DoIdle();
        }
    }

    public void DoSelect()
    {
        if (shadowCode != null)
        {
            shadowCode.DoSelect();
        }
    }
}

/*
 * Init switches off every marker, then picks the idle marker from the unit's force, with Unit_End
 * overriding it, and shows the arrow only for Unit_Actor; DoIdle and DoSelect then swap between
 * that marker and select.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
	
	public GameObject idle;
	public GameObject select;
	public GameObject jingying;
	public GameObject hong;
	public GameObject lan;
	
	public GameObject jiantou;
	// Use this for initialization
	void Start () {
		
		
		
	}
	
	public void Init (UnitType type, UnitForce force) {
		
		hong.SetActive (false);
		lan.SetActive (false);
		jingying.SetActive (false);
		
		idle = null;

		if (force == UnitForce.Unit_Red) {
			idle = hong;
		}
		
		if (force == UnitForce.Unit_Blue) {
			idle = lan;
		}
		
		if (type == UnitType.Unit_End) {
			idle = jingying;
		}
		
		if (idle != null) {
			idle.SetActive (true);
		}
		
		if (type == UnitType.Unit_Actor) {
			jiantou.SetActive(true);
		}else{
			jiantou.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Needs an earlier Init that set idle.
	/// </summary>
	public void DoIdle () {
				
		idle.SetActive (true);
		select.SetActive(false);
	}
	
	public void DoSelect () {
		idle.SetActive (false);
		select.SetActive(true);		
	}
}

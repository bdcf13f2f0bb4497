/*
 * Options for loading one bundle, including type, unit, loop, parent, target, placement, effect,
 * sound and scale; Dispose only releases the target reference.
 */
using UnityEngine;

public class  BundleParameters
{
	public ResType LoadType = ResType.Common;
	
	public int UnitId = -1;
	
	public bool isLoop;
	
	public bool hasFather;
	public string fatherName;
	
	public GameObject target;
	
	public Vector3 pos = Vector3.zero;
	public Vector3 ang = Vector3.zero;
	
	public string effectName;
	public string soundName;
	
	public float ScaleToBodySize;
	
	public void Dispose(){
		target = null;	
	}
}

/*
 * Copies its inspector values into the global RenderSettings once at Start, so later edits to
 * these fields are not applied.
 */
using UnityEngine;

public class FogSetting : MonoBehaviour {

    public bool fog;
    public Color fogColor = Color.black;
    public FogMode fogMode = FogMode.Linear;
    public float fogDensity = 0.01f;
    public float linerFogStart;
    public float linerFogEnd = 100.0f;

	// Use this for initialization
	void Start () {
        RenderSettings.fog = fog;
        RenderSettings.fogColor = fogColor;
        RenderSettings.fogMode = fogMode;
        RenderSettings.fogDensity = fogDensity;
        RenderSettings.fogStartDistance = linerFogStart;
        RenderSettings.fogEndDistance = linerFogEnd;
	}

}

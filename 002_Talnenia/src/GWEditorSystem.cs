using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Tool helper: ticking bPlay in the inspector plays the animation and effect once, then clears the
/// flag.
/// </summary>
public class GWEditorSystem : MonoBehaviour 
{
    public AnimationFrameMono gwAnimation;

    public UnitEffectMono gwEffect;

    public bool bPlay = false;

    // Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (bPlay)
        {
            gwAnimation.Play();
            gwEffect.Play(0);
            bPlay = false;
        }
	}
}

using UnityEngine;

public class UINetLoadingItem : MonoBehaviour
{   
	
	public GameObject mSpBg;
	
	Vector3 mLocEulerAngles;
	float mRoteSpeed = 0f;
    
    #region cycle
    void Awake()
    {
        InitBg();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        RoteBg() ;
    }
    #endregion


    void OnEnable()
    {
        // Each time the indicator is enabled, it restarts from the angle captured in Awake.
        ReSetBg();
    }

    #region function
    void InitBg()
    {
		mLocEulerAngles = mSpBg.transform.localEulerAngles;
		// Degrees per frame for one turn every half second, assuming the target frame rate is
		// reached; a rate of -1 or 0 gives a negative or infinite step.
		mRoteSpeed = 360f/( 0.5f * Application.targetFrameRate );
    }
    
    void RoteBg() {
		
		Vector3 curAngles = mSpBg.transform.localEulerAngles;
		curAngles.z -= mRoteSpeed;
		mSpBg.transform.localEulerAngles = curAngles;
		
	}
    
    void ReSetBg()
    {
	    mSpBg.transform.localEulerAngles = mLocEulerAngles;
    }
    #endregion

}

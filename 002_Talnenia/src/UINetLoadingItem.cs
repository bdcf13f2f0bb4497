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
		// Degrees per second for one turn every half second.
		mRoteSpeed = 360f/0.5f;
    }
    
    void RoteBg() {
		
		Vector3 curAngles = mSpBg.transform.localEulerAngles;
		curAngles.z -= mRoteSpeed * Time.unscaledDeltaTime;
		mSpBg.transform.localEulerAngles = curAngles;
		
	}
    
    void ReSetBg()
    {
	    mSpBg.transform.localEulerAngles = mLocEulerAngles;
    }
    #endregion

}

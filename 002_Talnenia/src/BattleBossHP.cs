using UnityEngine;

public class BattleBossHP : MonoBehaviour {
    public UISlider mBossHP;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Setting a value also makes the bar visible. sliderValue is NGUI's normalised 0 to 1 fill.
    /// </summary>
    public void SetBossHP(float value)
    {
        this.gameObject.SetActive(true);
        mBossHP.sliderValue = value;
    }
}

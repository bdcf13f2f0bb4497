/*
 * Shows two buttons: one stream-loads the region scene city_ziyoubao_001 using the static Path,
 * and the other loads the Stage scene; Start only logs an error-level marker line.
 */
using UnityEngine;
public class test_null : MonoBehaviour {
    public static string Path;
 
	void Start () {
        UnityEngine.Debug.LogError(" ----------------------------  test_null ");
	}
	
	void Update () {
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(200, 100, 200, 200), "主城"))
        {
            GameLogic.LoadStreamScene(ESCENE.Region, "city_ziyoubao_001","RegionCommon",Path);
            
        }

        if (GUI.Button(new Rect(500, 100, 200, 200), "战斗"))
        {
            GameLogic.LoadScene(ESCENE.Stage, ESCENE.Stage.ToString(), string.Empty);
        }
    }
}

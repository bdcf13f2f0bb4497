/*
 * Shows the remaining monster count and the wave number, each as a pair of digit sprites chosen by
 * the tens and units digit.
 */
using UnityEngine;

public class BattleGuardNum : MonoBehaviour {
    public UISprite mMonster1;
    public UISprite mMonster2;
    public UISprite mWave1;
    public UISprite mWave2;

	void Start () {
	
	}
	void Update () {
	
	}
    //设置小怪数量
    public void SetMonsterNum(int num)
    {
        // For example, 37 picks sprites ending in 3 and 7. Values of 100 or more give a tens value
        // above 9.
        int num1 = num/10;
        int num2 = num % 10;
        mMonster1.spriteName = "IMG_numbi_00" + num1.ToString();
        mMonster2.spriteName = "IMG_numbi_00" + num2.ToString();
    }
    //设置波数
    public void SetWaveNum(int num)
    {
        int num1 = num/10;
        int num2 = num % 10;
        mWave1.spriteName = "IMG_numbi_00" + num1.ToString();
        mWave2.spriteName = "IMG_numbi_00" + num2.ToString();
    }
}

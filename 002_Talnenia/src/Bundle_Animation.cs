/*
 * Holds animation clip name constants and a single lazily created instance whose getAnimation
 * returns the clip list for a player type.
 */
using UnityEngine;

public class Bundle_Animation
{
    public const string f_amass = "f_amass";             // 群攻集气
    public const string f_attack01 = "f_attack01";       // 普攻
    public const string f_attack02 = "f_attack02";
    public const string f_attack03 = "f_attack03";
    public const string f_attack04 = "f_attack04";
    public const string f_block = "f_block";             // 格挡
    public const string f_dead = "f_dead";               // 死亡
    public const string f_down = "f_down";               // 击倒
    public const string f_fly = "f_fly";                 // 悬浮
    public const string f_hurt = "f_hurt";               // 受伤
    public const string f_idle = "f_idle";               // 待机
    public const string f_roll = "f_roll";               // 翻滚 
    public const string f_run = "f_run";                 // 奔跑
    public const string f_situp = "f_situp";             // 起身
    public const string f_skill01 = "f_skill01";         // 技能
    public const string f_skill02 = "f_skill02";
    public const string f_skill03 = "f_skill03";
    public const string f_skill04 = "f_skill04";
    public const string f_skill05 = "f_skill05";
    public const string f_tired = "f_tired";             // 疲惫
    public const string f_walk = "f_walk";
    public const string n_idle = "n_idle";
    public const string n_run = "n_run";

    /// <summary>
    /// Unlike the other constants, the riding names differ from their field names; for example,
    /// r_idle holds riding_idle.
    /// </summary>
    public const string r_idle = "riding_idle";
    public const string r_run = "riding_run";
    public const string r_wait = "riding_wait";

    static Bundle_Animation instance;

    /// <summary>
    /// Created on the first call and returned unchanged on later calls.
    /// </summary>
    public static Bundle_Animation getInstance()
    {
        if (instance == null)
        {
            instance = new Bundle_Animation();
        }
        return instance;
    }

    //通过节点获取其要播放的动画
    public string[] getAnimation(Bundle_Player_type type)
    {
        // Only Player_MainCity has a list; any other type falls through the switch and null is
        // returned, so callers must check for null.
        string[] ret = null;
        switch (type)
        {
            case Bundle_Player_type.Player_MainCity:
                {
                    // A new array is built on each call, so a caller that changes it does not
                    // affect later results; it holds ten clips, including n_idle, n_run and one
                    // attack clip, f_attack01.
                    string[] main = {
			                    f_attack01,
                                f_dead,
                                f_fly,
                                f_hurt,   
			                    f_idle,
                                f_roll,
                                f_run,
                                f_situp, 
                                n_idle,
                                n_run
			                };
                    ret = main;
                    break;
                }
        }


        return ret;
    }
}

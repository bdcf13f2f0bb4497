/*
 * Drives the per-role effect managers and the SS and ZS character objects during role selection.
 * Init looks everything up by name and must run first; GameObject.Find only returns active
 * objects, so SS and ZS must be active at that time. A role switch is two calls: PreSwitchRoleAnim
 * turns off the other role's effects and reshows its character in an idle clip, then
 * SwitchRoleAnim turns on this role's effects and hides the other character. DisableEffectAll
 * stops all four managers and shows both characters.
 */
using UnityEngine;

public class EffectManagerRole : MonoBehaviour {

    public LoginEffectManager mEffectManagerMan;
    public LoginEffectManager mEffectManagerWoman;

    public LoginEffectManager mEffectCamCGMan;
    public LoginEffectManager mEffectCamCGWoMan;

    public GameObject mGoSS;
    public GameObject mGoZS;

    public AnimItem mZSAnimItem;
    public AnimItem mSSAnimItem;

    public void Init () {
        mEffectManagerMan = LoginCommon.GetAnim<LoginEffectManager>("zs_effect_art");
        mEffectManagerWoman = LoginCommon.GetAnim<LoginEffectManager>("ss_effect_art");

        mEffectCamCGWoMan = LoginCommon.GetAnim<LoginEffectManager>("CamCG_art_ss");
        mEffectCamCGMan = LoginCommon.GetAnim<LoginEffectManager>("CamCG_art_zs");

        mGoSS = GameObject.Find("SS");
        mGoZS = GameObject.Find("ZS");

        mZSAnimItem = mGoZS.GetComponent<AnimItem>();
        mSSAnimItem = mGoSS.GetComponent<AnimItem>();
	}

    /// <summary>
    /// Index 0 enables the man managers and 1 the woman managers; any other index does nothing.
    /// </summary>
    public void SwitchRoleAnim(int index)
    {
        if (index == 0)
        {
            PlayManEffect();
        }
        else if(index == 1)
        {
            PlayWomanEffect();
        }
    }

    /// <summary>
    /// Example: index 0 disables the woman managers and reactivates ZS playing zs_idle_1, before
    /// SwitchRoleAnim(0) hides SS.
    /// </summary>
    public void PreSwitchRoleAnim(int index)
    {
        if (index == 0)
        {
            DisableWoManEffect();
        }
        else if (index == 1)
        {
            DisableManEffect();
        }
    }

    void PlayManEffect()
    {
        mEffectManagerMan.EnableMgr();
        mEffectCamCGMan.EnableMgr();

        mGoSS.SetActive(false);
    }

    void DisableManEffect()
    {
        mEffectManagerMan.DisableMgr();
        mEffectCamCGMan.DisableMgr();

        mGoSS.SetActive(true);
        mSSAnimItem.PlayAnim("ss_idle_0", null);      
    }

    void PlayWomanEffect()
    {
        mGoZS.SetActive(false);

        mEffectManagerWoman.EnableMgr();
        mEffectCamCGWoMan.EnableMgr();
    }

    void DisableWoManEffect()
    {
        mEffectManagerWoman.DisableMgr();
        mEffectCamCGWoMan.DisableMgr();

        mGoZS.SetActive(true);
        mZSAnimItem.PlayAnim("zs_idle_1", null);
    }

    public void DisableEffectAll()
    {
        mEffectManagerMan.DisableMgr();
        mEffectCamCGMan.DisableMgr();
        mEffectManagerWoman.DisableMgr();
        mEffectCamCGWoMan.DisableMgr();

        mGoZS.SetActive(true);
        mGoSS.SetActive(true);    
    }

    void OnDestroy()
    {
        mEffectManagerMan = null;
        mEffectCamCGMan = null;
        mEffectManagerWoman = null;
        mEffectCamCGWoMan = null;

        mGoZS = null;
        mGoSS = null;
    }
}

/*
 * Groups fourteen LoginUnitEffect references so that a boss entrance can be started with one call.
 * Init must run before Play, because Init is the only place the fields are filled, each through
 * LoginCommon.GetAnim with a fixed name. Play then starts every effect in one pass, and OnDestroy
 * drops all the references.
 */
using UnityEngine;

public class BossEffectAnim : MonoBehaviour
{
    LoginUnitEffect mBFX_px_dust;		//土石
    LoginUnitEffect mBFX_px_h1;		    
    LoginUnitEffect mBFX_px_h2;		//土石
    LoginUnitEffect mBFX_px_lavaburst;
    LoginUnitEffect mBFX_sky;			//天空云
    LoginUnitEffect mLava;				//地面光
    LoginUnitEffect mZs_c_boss_guangzhu;
    LoginUnitEffect mZs_c_boss_shitou;//石头球
    LoginUnitEffect mBFX_px_gas;		//烟
    LoginUnitEffect mBFX_px_wave;		//冲击波
    LoginUnitEffect mBFX_px_wind;		//龙卷风
    LoginUnitEffect mBFX_RhandFX;		
    LoginUnitEffect mBFX_LhandFX;		
    LoginUnitEffect mZs_c_debut;		
    public void Init()
    {
        // Each string is the lookup key for one field, so adding an effect means adding a field, a
        // line here, a Play call and a null assignment in OnDestroy.
        mBFX_px_dust = LoginCommon.GetAnim<LoginUnitEffect>("BFX_px_dust");
        mBFX_px_h1 = LoginCommon.GetAnim<LoginUnitEffect>("BFX_px_h1");
        mBFX_px_h2 = LoginCommon.GetAnim<LoginUnitEffect>("BFX_px_h2");
        mBFX_px_lavaburst = LoginCommon.GetAnim<LoginUnitEffect>("BFX_px_lavaburst");
        mBFX_sky = LoginCommon.GetAnim<LoginUnitEffect>("BFX_sky");
        mLava = LoginCommon.GetAnim<LoginUnitEffect>("lava");
        mZs_c_boss_guangzhu = LoginCommon.GetAnim<LoginUnitEffect>("zs_c_boss_guangzhu");
        mZs_c_boss_shitou = LoginCommon.GetAnim<LoginUnitEffect>("zs_c_boss_shitou");
        mBFX_px_gas = LoginCommon.GetAnim<LoginUnitEffect>("BFX_px_gas" );
        mBFX_px_wave = LoginCommon.GetAnim<LoginUnitEffect>("BFX_px_wave");
        mBFX_px_wind = LoginCommon.GetAnim<LoginUnitEffect>("BFX_px_wind");
        mBFX_RhandFX = LoginCommon.GetAnim<LoginUnitEffect>("BFX_RhandFX");
        mBFX_LhandFX = LoginCommon.GetAnim<LoginUnitEffect>("BFX_LhandFX");
        mZs_c_debut = LoginCommon.GetAnim<LoginUnitEffect>("zs_c_debut");
    }

    public void Play()
    {
        // The order follows the field list, except that zs_c_boss_shitou starts before
        // zs_c_boss_guangzhu.
        mBFX_px_dust.Play();
        mBFX_px_h1.Play();
        mBFX_px_h2.Play();
        mBFX_px_lavaburst.Play();
        mBFX_sky.Play();
        mLava.Play();
        mZs_c_boss_shitou.Play();
        mZs_c_boss_guangzhu.Play();
        mBFX_px_gas.Play();
        mBFX_px_wave.Play();
        mBFX_px_wind.Play();
        mBFX_RhandFX.Play();
        mBFX_LhandFX.Play();
        mZs_c_debut.Play();
    }

    void OnDestroy()
    {
        // Clears every reference so that none of the fourteen effects is reached through this
        // component after it is destroyed.
        mBFX_px_dust = null;
        mBFX_px_h1 = null;
        mBFX_px_h2 = null;
        mBFX_px_lavaburst = null;
        mBFX_sky = null;
        mLava = null;
        mZs_c_boss_guangzhu = null;
        mZs_c_boss_shitou = null;
        mBFX_px_gas = null;
        mBFX_px_wave = null;
        mBFX_px_wind = null;
        mBFX_RhandFX = null;
        mBFX_LhandFX = null;
        mZs_c_debut = null;
    }
}

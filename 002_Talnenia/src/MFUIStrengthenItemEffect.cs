/*
 * Controls two effect images found in a template canvas: PlayZhuanhua01 shows a loading overlay
 * and plays the conversion animation, and its finish callback hides the overlay and that effect
 * and reveals the second effect. Init must run before the other calls.
 */
using System;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor.UI;


public class MFUIStrengthenItemEffect
{

    private const String EFFECTZHUANHUAN1 = "effect_zhuanhuan1";
    private const String EFFECTYIXUNYANG = "effect_yixunyang";

    UEImageBox YiXunYangEffect;
    UEImageBox ZhuanHuan01Effect;
    public MFUIStrengthenItemEffect()
    {
    }

    public void Init(UECanvas template)
    {

        YiXunYangEffect = (((UICompment)template).GetUI(EFFECTYIXUNYANG) as UEImageBox); ;
        ZhuanHuan01Effect = (((UICompment)template).GetUI(EFFECTZHUANHUAN1) as UEImageBox);
    }

    public void ShowStar(Boolean isShow)
    {
        YiXunYangEffect.Visible = isShow;
    }

    /// <summary>
    /// The null checks let Uninit run even when Init found neither image; the conversion animation
    /// is also stopped.
    /// </summary>
    public void Uninit()
    {
        if(YiXunYangEffect!=null)
            YiXunYangEffect.Visible = false;
        if (ZhuanHuan01Effect != null)
        {
            ZhuanHuan01Effect.Visible = false;
            ZhuanHuan01Effect.StopAnimate(false);
        }
    }

    public void PlayZhuanhua01()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        ZhuanHuan01Effect.Visible = true;
        ZhuanHuan01Effect.PlayAnimate(0, 1, HandleFinshZhuanhua01);
    }

    /// <summary>
    /// Undoes what PlayZhuanhua01 showed, then reveals the YiXunYang effect.
    /// </summary>
    private void HandleFinshZhuanhua01(UIImageBox sender)
    {
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        sender.StopAnimate(false);
        sender.Visible = false;
        YiXunYangEffect.Visible = true;
    }

}

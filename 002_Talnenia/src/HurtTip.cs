/*
 * Animates a floating damage or heal number on the NGUI layer and hides it when done. InitTip
 * picks a motion profile for the tip type, resets the digit pool and places the tip. InitNumber
 * needs the list that InitTip creates, and lays out one pooled sprite per digit, centred. Update
 * runs three timed steps: growth until TimeStep0, then shake or drift until TimeStep0 + TimeStep1,
 * then shrink, drift and fade for TimeStep2. With the default values these cover 0–0.05, 0.05–0.45
 * and 0.45–0.7 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class HurtTip : MFMonoBehaviour
{
    private int stepIndex;
    private float bigSale;
    private float smallSale;
    private float lastTime = 0.7f;//总时间
    private float TimeStep0 = 0.05f;
    private float TimeStep1 = 0.4f;
    private float TimeStep2 = 0.25f;
    private float commonSale = 1f;//界面缩放
    private float lastSale = 1f;//上一界面缩放
    private bool isShake;
    private Vector3 shakePos;//震动原点
    private float speedX = 0;
    private float speedY = 0;
    private float G;
    public Vector3 srcPos;//初始位置失真
    private float timeCount;//计时
    /// <summary>
    /// Total unscaled width of the laid-out digits, used to keep the number centred while it
    /// scales.
    /// </summary>
    private float NumL;
    public ArrayList list;
    // ngui根节点
    public Transform uiRoot;
    public UISlicedSprite[] m_CommonNumber;
    public int m_iHurt;
    public int[] m_NumberWidth;

    Vector3 localScaleC;

    public void InitTip(Vector3 _srcPos, HurtTipType _type)
    {
        CreatePool();
        switch (_type)
        {
            case HurtTipType.HurtTip_Gongji:
                G = 0f;
                speedX = 0f;
                speedY = 200f;
                bigSale = 1.1f;
                smallSale = 0.6f;
                isShake = true;
                break;
            case HurtTipType.HurtTip_Shouji:
                G = 9.8f;
                // Random.Range with int arguments excludes the upper bound, so speedX falls in
                // -100..99 and speedY in 50..99.
                speedX = UnityEngine.Random.Range(-100, 100);
                speedY = UnityEngine.Random.Range(50, 100);
                bigSale = 0f;
                smallSale = 0f;
                isShake = false;
                break;
            case HurtTipType.HurtTip_Huifu:
                G = 0f;
                speedX = 0f;
                speedY = 20f;
                bigSale = 0f;
                smallSale = 0f;
                isShake = false;
                break;
            case HurtTipType.HurtTip_Baoji:
                G = 0f;
                speedX = 0f;
                speedY = 150f;
                bigSale = 1.4f;
                smallSale = 2f;
                isShake = false;
                break;
        }
        //步骤0：大缩小
        //步骤1：震动
        //步骤2：上浮并渐隐
        srcPos = _srcPos;
        this.gameObject.transform.position = srcPos;//初始位置 原NGUI坐标
        // Every scale is multiplied by the UI camera's orthographicSize, which matches the tip to
        // the current UI zoom.
        commonSale = UICamera.currentCamera.orthographicSize;
        this.transform.localScale = new Vector3(commonSale, commonSale, commonSale);
        lastSale = this.transform.localScale.x;//上一界面缩放
        list = new ArrayList();
    }

    void Update()
    {
        if (list == null)
        {
            return;
        }
        // timeCount grows before the step runs, so each step sees a time that includes the current
        // frame. Once timeCount reaches lastTime, Clear hides the tip.
        if ((lastTime - timeCount) > 0)
        {
            timeCount += Time.deltaTime;
            if (stepIndex == 0)
            {
                doStep0(Time.deltaTime);
            }else if (stepIndex == 1)
            {
                doStep1(Time.deltaTime);
            }else if(stepIndex == 2)
            {
                doStep2(Time.deltaTime);
            }
        }
        else
        {
            Clear();
        }
    }

    /// <summary>
    /// 处理第一步骤
    /// </summary>
    void doStep0(float time)
    {
        SaleBig();
        PosUpdate(time);
        if (timeCount > TimeStep0)
        {
            stepIndex = 1;
            //初始震动位置为 上浮结束位置 
            shakePos = this.gameObject.transform.localPosition;
        }
    }
    /// <summary>
    /// 处理第二步骤
    /// </summary>
    void doStep1(float time)
    {

        if (isShake)
        {
            PosShake();
        }
        else
        {
            PosUpdate(time);
        }
        if (timeCount > (TimeStep0 + TimeStep1))
        {
            stepIndex = 2;
            if (isShake)
            {
                //震动结束之后的位置
                this.gameObject.transform.localPosition = shakePos;
            }
        }
    }
    /// <summary>
    /// 处理第三步骤
    /// </summary>
    void doStep2(float time)
    {
        // The fade-only branch applies when both scale factors are equal and above 1. Otherwise
        // the tip scales toward smallSale while it drifts and fades.
        if (smallSale > 1 && smallSale == bigSale)//震动类型
        {
            
            AlphaUpdate(time);
        }
        else
        {
            SaleSmall();
            PosUpdate(time);
            AlphaUpdate(time);
        }
    }

    void AlphaUpdate(float time)
    {
        foreach (UISlicedSprite sp in list)
        {
            // Each frame removes time / TimeStep2 of alpha, so sprites that start at 1 fade out
            // over 0.25 seconds.
            sp.alpha = (sp.alpha - time / TimeStep2);
        }
    }
    /// <summary>
    /// NGUI 界面变大操作
    /// </summary>
    void SaleBig()
    {
        if (bigSale > 0)
        {
            // Scale goes linearly from 1 to bigSale during step 0: for HurtTip_Gongji (1.1) at
            // 0.025 s it is 1.05. A bigSale of 0 skips scaling entirely.
            SaleUpdate(1 + (bigSale - 1) * timeCount / TimeStep0);
        }
    }
    /// <summary>
    /// NGUI 界面变小操作
    /// </summary>
    void SaleSmall()
    {
        if (smallSale > 0)
        {
            // Scale goes linearly from bigSale to smallSale during step 2. For HurtTip_Gongji at
            // 0.575 s, halfway through, it is 1.1 + (0.6 - 1.1) × 0.5 = 0.85. HurtTip_Baoji grows
            // from 1.4 to 2.
            SaleUpdate(bigSale +(smallSale - bigSale) * (timeCount - TimeStep0 - TimeStep1) / TimeStep2);
        }
    }
    /// <summary>
    /// NGUI 缩放效果刷新
    /// </summary>
    void SaleUpdate(float sale)
    {
        //缩放原点为图片中心点
        this.transform.localScale = new Vector3(commonSale * sale, commonSale * sale, commonSale * sale);
        // Moving left by half the width change keeps the number's centre fixed. With NumL 60 and
        // the scale rising from 1 to 1.1, the tip shifts 3 units left.
        float x = NumL * (commonSale * sale - lastSale) / 2;
        this.gameObject.transform.localPosition += Vector3.left * x;//位置校正使数字中心点为原点
        lastSale = commonSale * sale;
    }
    /// <summary>
    /// NGUI 位置效果刷新
    /// </summary>
    void PosUpdate(float time)
    {
        // G is subtracted once per call rather than scaled by time, so the HurtTip_Shouji fall
        // speed depends on the frame rate.
        speedY -= G;
        Vector3 tempPos = this.gameObject.transform.localPosition;
        tempPos.x += speedX * time;
        tempPos.y += speedY * time;
        this.gameObject.transform.localPosition = tempPos;

        this.gameObject.transform.localEulerAngles = Vector3.zero;
    }
    /// <summary>
    /// NGUI 震动效果刷新
    /// </summary>
    void PosShake()
    {
        Vector3 pos = shakePos;
        // Each frame picks a new x offset from -25 to 24 around shakePos, while y stays fixed.
        pos.x = UnityEngine.Random.Range(-25, 25) + shakePos.x;
        this.gameObject.transform.localPosition = pos;
    }

    /// <summary>
    /// 清理显示
    /// </summary>
    void Clear()
    {
        if (this.gameObject != null)
        {
            UISlicedSprite[] spr = this.gameObject.GetComponentsInChildren<UISlicedSprite>();
            foreach (UISlicedSprite sp in spr)
            {
                sp.enabled = false;
            }
            this.gameObject.SetActive(false);
        }
    }

    protected override void MFStart()
    {
        base.MFStart();
    }

    void CreatePool()
    {
        foreach (UISlicedSprite sp in m_CommonNumber)
        {
            sp.alpha = 1;
            sp.enabled = false;
            sp.gameObject.SetActive(false);
        }
        if (list != null)
        {
            list.Clear();
        }
        // Resetting the step and timer here lets InitTip restart the animation on a reused tip.
        stepIndex = 0;
        timeCount = 0;
    }



    public void InitNumber(int num, Color col)
    {
        m_iHurt = num;
        char[] ss = num.ToString().ToCharArray();
        NumL = 0;
        int listindex = 0;
        for (int i = 0; i < ss.Length; i++)
        {//获取数值
            char tt = ss[i];
            // Each character is parsed as a digit, so num must be non-negative. The digit picks
            // both the sprite (pg_0 plus the digit) and its width from m_NumberWidth.
            int thisNum = int.Parse(tt.ToString());
            UISlicedSprite numView = m_CommonNumber[listindex];//NGUI数字
            numView.spriteName = "pg_0" + thisNum.ToString();
            numView.color = col;
            //数值太长时对左增加左偏移
            localScaleC = numView.transform.localScale;
            localScaleC.x = m_NumberWidth[thisNum];
            numView.transform.localScale = localScaleC;

            // Digits are placed left to right at the running width. For 123 with widths of 20
            // each, they land at 0, 20 and 40, leaving NumL at 60.
            numView.transform.localPosition = Vector3.zero + Vector3.right * NumL;
            NumL += numView.transform.localScale.x;
            numView.gameObject.SetActive(true);
            numView.enabled = true;
            list.Add(numView);
            listindex++;
            if (listindex == m_CommonNumber.Length)
            {//处理损血超过99999
                break;
            }
        }

        // Shifting left by half the scaled width centres the number on its start position; for
        // NumL 60 and scale 1, the shift is 30.
        this.gameObject.transform.localPosition += Vector3.left * NumL * commonSale / 2;//位置校正使数字中心点为原点
    }

    protected override void MFOnDestroy()
    {
        Clear();
        base.MFOnDestroy();
    }
}

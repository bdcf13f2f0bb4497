/*
 * Drives a battle HUD loaded from an XML layout picked by the constructor's index, and that same
 * index decides which widgets Init looks up: a base gauge for 1, a layered boss bar for 2, and red
 * and blue gauges for 3 and 4. Game code pushes values through the public setters. For the boss,
 * SetBossHP stores the old and new HP, and SetBossHp splits the total across mDan stacked gauges
 * that InitGaugeList built earlier. A hit spawns a fading mask clone in AddMaskImg, and that
 * clone's finish callback sets mStart. After that, the per-frame Update lets UpdateGauge walk a
 * trailing value down toward the new HP. Most setters assume their own mode's widgets were found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonAI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Display;
using CommonUI.Action;
using CommonUI.Layout;


public class MFUIBattleCT : MFUIFormBase
{
    /// <summary>
    /// Clones of mHPCvs made by CloneCvs; its Count decides whether a rebuild is skipped.
    /// </summary>
    private List<UECanvas> mHPCvsList = new List<UECanvas>();
    private float mTime = 1;
    private float mUpdateInterval = 0.5f;
    private UERoot mRoot;
    private UEGauge mRedHP;
    private UEGauge mBlueHP;
    private UELabel mRedNum;
    private UELabel mBlueNum;
	private UEGauge mBossHP;
	private UEGauge mBossHP1;
    private UELabel mBossName;

    private UEGauge mBaseHP;
    private float mTestTotal = 500;
    private float mTestCur = 500;
    private UECanvas mBossCvs;
    private UECanvas mBaseCvs;

    public IInputHandler mInput;

    private UECanvas mHPCvs;
    private UELabel mHPNum;
    /// <summary>
    /// Right edge of the last mask drawn, as a 0..1 ratio of one layer; AddMaskImg starts the next
    /// mask from here, and 1 means a full layer.
    /// </summary>
    private float mPast = 1;
    /// <summary>
    /// Number of stacked layers the boss total is split into; InitGaugeList replaces this default.
    /// </summary>
    private int mDan = 2;
    /// <summary>
    /// One gauge per layer; index 0 is the layer holding the lowest part of the HP.
    /// </summary>
    private List<UEGauge> mGaugeList = new List<UEGauge>();

    private bool mBegin;
    private float mLastTime;
    private float mCurHp;
    private float mTotalHp;
    private float mNeedTime;
    private float mLast;
    private float mFast;
    private float mNeedHp;
    private float mLastHp;
    private float mFastHp;
    private float mHP1;
    private float mHP2;
    private float mHP3;
    private float mHP4;
    private float mCurHpValue;
    private float mTotalHpValue;
    private float mLastValue;

    public MFUIBattleCT(int index)
    {
        // The index is appended to the path as it is, so 1 loads UI_CtType01.gui.xml.
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanzhong/UI_CtType0"+index+".gui.xml") as UERoot;
        this.AddChild(mRoot);
        mRoot.TouchPassHere = true;
        this.TouchPassHere = true;
        Init(index);
    }

    public void Init(int type)
    {
        mRoot.Y -= MFUISystem.UIStage.StageOffsetY;
        switch (type)
        {
            case 1:
                mBaseCvs = mRoot.GetUI("Cvs_jidi") as UECanvas;
                mBaseCvs.Visible = false;
                mBaseHP = mRoot.GetUI("red_hp") as UEGauge;
                break;
            case 2:
                mBossCvs = mRoot.GetUI("Cvs_bosshp") as UECanvas;
                mBossCvs.Visible = false;
                mBossName = mRoot.GetUI("BOSS_name") as UELabel;
                mHPCvs = mRoot.GetUI("HPCvs") as UECanvas;
                mHPNum = mRoot.GetUI("HPNum") as UELabel;
                // hp2 is kept as the template that InitGaugeList clones for every layer; the mask
                // image starts hidden and is only shown on its clones.
                mGaugeBefore = mRoot.GetUI("hp2") as UEGauge;
                mGaugeAfter = mRoot.GetUI("hp1") as UEGauge;

                mGaugeBefore.Percent = 1;
                mGaugeAfter.Percent = 1;
                mMaskImg = mRoot.GetUI("img") as UEImageBox;
                mMaskImg.Visible = false;
                break;
            case 3:
                mRedHP = mRoot.GetUI("red_hp") as UEGauge;
                mBlueHP = mRoot.GetUI("blue_hp") as UEGauge;
                mRedNum = mRoot.GetUI("red_number") as UELabel;
                mBlueNum = mRoot.GetUI("blue_number") as UELabel;
                break;
            case 4:
                mRedHP = mRoot.GetUI("red_hp") as UEGauge;
                mBlueHP = mRoot.GetUI("blue_hp") as UEGauge;
                break;
        }
      

    }
    public override void Dispose()
    {
        // Drops references to the looked-up widgets before the base class disposes.
        mRoot = null; ;
        mRedHP = null;
        mBlueHP = null;
        mRedNum = null;
        mBlueNum = null;
        mBossHP = null;
        mBossName = null;
        mBaseHP = null;
        mBossCvs = null;
        mBaseCvs = null;
        mMaskImg = null;
        mGaugeAfter = null;
        mGaugeBefore = null;
        mHPNum = null;
        mHPCvs = null;
        base.Dispose();
    }
    protected override void Update(float delatTime)
    {
        // All three run every frame: UpdateTime waits for mBegin, UpdateGauge waits for mStart,
        // and UpdateBossHP does nothing until its trailing values sit above mCurHpValue.
        UpdateBossHP();
        UpdateTime();

        UpdateGauge();
    }
    /// <summary>
    /// Steps the drained boss value down each frame by mLast per second times the frame's time,
    /// so a hit takes about one second. The bar is split into five equal parts.
    /// </summary>
    private void UpdateTime()
    {
        if (mBegin)
        {
            // Once the drained value falls below the stored gap, the gap is dropped and the drain
            // target becomes mNeedHp itself.
            if (mNeedHp < mLastHp)
            {
                mLastHp = 0;
            }
            if(mCurHp<mNeedHp-mLastHp)
            {
                mNeedHp-= mLast / 1f * Time.deltaTime;
               
                // Flashes the gauge on every frame the drain moves.
                HPFade(mBossHP);
                // Shows only the part inside the current fifth: with a total of 1000 each fifth is
                // 200, so mNeedHp 650 gives 50/200 = 0.25.
                mBossHP.Percent = Mathf.Clamp01((mNeedHp % (mTotalHp / 5)) / (mTotalHp / 5));
                // mFastHp falls at twice the rate of mNeedHp, one hit per half second.
                mFastHp-= mFast / 0.5f * Time.deltaTime;
            }
           
        }
    }

    private void SetBossHPImg(UEGauge gauge,int index)
    {
        Debug.LogError("Index:::::::::::::::::::::::::::::::::::::::"+index);
        string hp1 ="img_bosshp_hong";
        string hp2 = string.Empty;
        // Index 0 keeps the default image and leaves hp2 empty, which hides the "hp1" gauge. Above
        // 0 the index is taken mod 4, and from index 2 on, "hp1" gets the image the main gauge had
        // at index - 1; for example index 5 and index 6 (5 % 4 = 1, 6 % 4 = 2) both use
        // img_bosshp_lan, first as hp1 and then as hp2.
        if (index > 0)
        {
            int curIndex = index % 4;
            switch(curIndex)
            {
                case 0:
                    hp2 = "img_bosshp_zi";
                    hp1 = "img_bosshp_huang";
                    break;
                case 1:
                    hp2 = "img_bosshp_huang";
                    hp1 = "img_bosshp_lan";
                    break;
                case 2:
                    hp2 = "img_bosshp_lan";
                    hp1 = "img_bosshp_lv";
                    break;
                case 3:
                    hp2 = "img_bosshp_lv";
                    hp1 = "img_bosshp_zi";
                    break;
            }
        }
        var g = mRoot.GetUI("hp1") as UEGauge;
        // hp1 is reset to full each time so the layer below shows whole.
        g.Percent = Mathf.Clamp01(1);
        SetGaugeImage(gauge, hp1);
        SetGaugeImage(g, hp2);
    }

    private void SetGaugeImage(UEGauge gauge,string name)
    {
        // A null or empty name hides the gauge; otherwise the named image from /dynamic/zhandou/
        // becomes the gauge's centred PT layer.
        if(!string.IsNullOrEmpty(name))
        {
            gauge.Visible = true;
            Image bg = MFUICommon.CreateImage(name, "/dynamic/zhandou/", ".png");
            UILayout l = new UILayout(UILayoutStyle.Style.STLY_CENTER);
            l.InitFromImage(UILayoutStyle.Style.STLY_CENTER, bg, 0);
            gauge.SetPTLayer(l);

            Image bg1 = MFUICommon.CreateImage("img_bosshp_bai", "/dynamic/zhandou/", ".png");
            UILayout l1 = new UILayout(UILayoutStyle.Style.STLY_CENTER);
            l1.InitFromImage(UILayoutStyle.Style.STLY_CENTER, bg1, 0);
        }
        else
        {
            gauge.Visible = false;
        }
    }

    public void SetRedHP(float curHp,float totalHp)
    {
        // cur/total is clamped to 0..1, so 30 of 120 gives 0.25 and 150 of 120 gives 1. Needs
        // mRedHP, which Init finds only for types 3 and 4.
        mRedHP.Percent = Mathf.Clamp01(curHp / totalHp);
    }
    public void SetBlueHP(float curHp ,float totalHp)
    {
        // Set on every call, so the blue bar uses RIGHT_ORIENTATION whatever the layout file says.
        mBlueHP.Orientation = UIGauge.GAUGE_ORIENTATION.RIGHT_ORIENTATION;
        mBlueHP.Percent = Mathf.Clamp01(curHp / totalHp);
      
    }

    public void SetRedMurderNum(int num)
    {
        // Only type 3 looks up the number labels, so other types skip the write.
        if(mRedNum!=null)
        mRedNum.Text = num.ToString();
    }

    public void SetBlueMurderNum(int num)
    {
        if(mBlueNum!=null)
        mBlueNum.Text = num.ToString();
    }
    public void SetBossHP(float cur, float past, float total,string text)
    {
       
        if(cur>0)
        {
        }
        // cur < past is a hit. If the previous UpdateTime drain has not yet fallen to past, it
        // keeps running and mLastHp records how far above past it is. Otherwise a new drain starts
        // at past with speed mLast; for example past 800 and cur 600 give 200 per second. Healing
        // or no change leaves the drain alone.
        mCurHp = cur;
        if(cur <past )
        {
            if (mNeedHp > past)
            {
                mLastHp = mNeedHp- past;
            }
            else
            {
                mLastHp = 0;
                mLast = past - cur;
                mNeedHp = past;
            }
        }
        mFastHp = past;
        mFast = past - cur;
        mTotalHp = total;
        // The layered gauges are updated for any change; the boss canvas and name need Init type
        // 2.
        SetBossHp(cur, past, total);
        mBossCvs.Visible = true;
        mBossName.Text = text;
    }

    private float GetValue(float value,int dan,float total)
    {
        // Remainder inside one of dan equal layers: value 620, dan 4 and total 1000 give 620 % 250
        // = 120.
        return value % (total / dan);
    }

    private int GetCurDan(float value,float total)
    {
        // Both values are truncated to int before dividing, so 450.7 over 200.9 gives 450 / 200 =
        // 2.
        return (int)value / (int)total;
    }

    private void HPFade(UEGauge gauge)
    {
        // Drops to half alpha, and a 0.1-second FadeAction brings it back to 1, giving a short
        // flash.
        gauge.Alpha = 0.5f;
        FadeAction fa = new FadeAction();
        fa.TargetAlpha = 1.0f;
        fa.Duration = 0.1f;
        gauge.AddAction(fa);
    }
    private void HPMove(UEImageBox img,float ratio)
    {
        Debuger.Log("B:"+ratio);
        ScaleAction sa = new ScaleAction();
        sa.ScaleX = 47+(img.Width-img.Width*ratio);
        sa.ScaleX = img.Y;
        sa.Duration = 0.1f;
        img.AddAction(sa);
       
    }
    public void SetBaseHp(float hp)
    {
        // The canvas is shown only for positive hp; it needs Init type 1.
        if(hp>0)
        {
            mBaseCvs.Visible = true;
        }
        else
        {
            mBaseCvs.Visible = false;
        }
        if(mBaseHP!=null)
        mBaseHP.Percent = hp;
    }

    /// <summary>
    /// Four trailing values drain at different speeds, about 1, 0.8, 0.6 and 0.4 seconds for one
    /// hit, each working on a fifth of the total.
    /// </summary>
    private void UpdateBossHP()
    {
        // Each trail drains while it is still above the current value. mTotalHpValue is a fifth of
        // the total, so with 1000 it is 200, and mHP1 at 650 gives layer 3 and 650 % 200 / 200 =
        // 0.25. Calls run from trail 1 to 4, so the last trail still draining in a frame sets the
        // shared gauge.
        if (mCurHpValue < mHP1)
        {
            mHP1 -= mLastValue / 1f * Time.deltaTime;
            SetHp(GetCurDan(mHP1, mTotalHpValue), 1, mHP1 % mTotalHpValue / mTotalHpValue);
        }
        if (mCurHpValue < mHP2)
        {
            mHP2 -= mLastValue / 0.8f * Time.deltaTime;
            SetHp(GetCurDan(mHP2, mTotalHpValue), 2, mHP2 % mTotalHpValue / mTotalHpValue);
        }
        if (mCurHpValue < mHP3)
        {
            mHP3 -= mLastValue / 0.6f * Time.deltaTime;
            SetHp(GetCurDan(mHP3, mTotalHpValue), 3, mHP3 % mTotalHpValue / mTotalHpValue);
        }
        if (mCurHpValue < mHP4)
        {
            mHP4 -= mLastValue / 0.4f * Time.deltaTime;
            SetHp(GetCurDan(mHP4, mTotalHpValue), 4, mHP4 % mTotalHpValue / mTotalHpValue);
        }
    }

    private void BossHP(float cur,float past,float total)
    {
        // Only a change restarts the trails: all four jump back to past and share the speed past -
        // cur. mCurHpValue and the fifth are refreshed on every call.
        if (cur != past)
        {
            mHP1 = past;
            mHP2 = past;
            mHP3 = past;
            mHP4 = past;
            mLastValue = past - cur;
        }
        mCurHpValue = cur;
        mTotalHpValue = total/5;
        
    }

    private void SetHp(int dan, int layer, float value)
    {
        // Draws value on the "hp4" gauge under mHPCvs and reloads its image on each call.
        var gauge = mHPCvs.GetUI("hp4") as UEGauge;

        SetGaugeImage(gauge, "img_bosshp_hong");
        gauge.Percent = Mathf.Clamp01(value);
    }

    private void CloneCvs(int dan)
    {
        // Returns early only when the list already holds exactly dan clones; any other count adds
        // dan more.
        if (mHPCvsList.Count == dan)
            return;
        for (int i = 0; i < dan; i++)
        {
            var clone = mHPCvs.Clone() as UECanvas;
            string value = "img_bosshp_hong";
            // Clones 0 to 3 get their own image for hp1 and hp4; clone 4 and later keep the
            // default name.
            switch(i)
            {
                case 0:
                    value = "img_bosshp_huang";
                    break;
                case 1:
                    value = "img_bosshp_lan";
                    break;
                case 2:
                    value = "img_bosshp_lv";
                    break;
                case 3:
                    value = "img_bosshp_zi";
                    break;
            }
            var hp1 = (clone.GetUI("hp1") as UEGauge);
            SetGaugeImage(hp1, value);
       
            var hp4 = (clone.GetUI("hp4") as UEGauge);

            SetGaugeImage(hp4, value);
            mHPCvsList.Add(clone);
        }
        for(int i = mHPCvsList.Count-1;i>=0;i--)
        {
            Debug.LogError("IIIIIIIIIIIIIIII::::::::::" + i);
        }
        
    }

    /// <summary>
    /// Rebuilds one gauge per layer from the "hp2" template. The first gauge gets image 1 and the
    /// rest cycle through images 2 to 5, so colours repeat every four layers. The counter is
    /// hidden for a single layer and shows "xN" otherwise.
    /// </summary>
    public void InitGaugeList(int dan)
    {
        // mDan is stored even when the type has no layered bar, because SetBossHp and BossReplyHp
        // divide by it; the rest needs the "hp2" template from type 2.
        mDan = dan;
        if (mGaugeBefore == null)
            return;
        // Old clones are removed from their parent first, so repeated calls don't stack gauges.
        for(int i =0;i<mGaugeList.Count;i++)
        {
            mGaugeList[i].RemoveFromParent(true);
        }
     
        mGaugeList.Clear();
        int index = 1;
        for (int i = 0;i< dan;i++)
        {
          
            var gauge = mGaugeBefore.Clone() as UEGauge;
            // Each new layer starts full on both its PT fill and its PW fill.
            gauge.Percent = 1;
            gauge.SetPWPercent(1);
            gauge.Visible = true;
            if (i == 0)
            {
              
                InitGauge(gauge, 1);
            }
            else
            {
                index++;
                InitGauge(gauge, index);
                if (index >= 5)
                {
                    index = 1;
                }
            }
            // List order matches layer order, so mGaugeList[i] shows the HP between i and i+1
            // layer sizes.
            mHPCvs.AddChild(gauge);

            mGaugeList.Add(gauge);
          
        }  
        if(dan <=1)
        {
            mHPNum.Visible = false;
        }
        else
        {
            mHPNum.Visible = true;
            mHPNum.Text = "x" + dan;
        }
    }
    private void InitGauge(UEGauge gg, int index)
    {
        string bossHP = string.Empty;
        // An index outside 1..5 leaves the name empty.
        switch(index)
        {
            case 1:
                bossHP = "img_bosshp_hong";
                break;
            case 2:
                bossHP = "img_bosshp_huang";
                break;
            case 3:
                bossHP = "img_bosshp_lv";
                break;
            case 4:
                bossHP = "img_bosshp_lan";
                break;
            case 5:
                bossHP = "img_bosshp_zi";
                break;

            
        }
        Image bg = MFUICommon.CreateImage(bossHP, "/dynamic/zhandou/", ".png");
        UILayout l = new UILayout(UILayoutStyle.Style.STLY_CENTER);
        l.InitFromImage(UILayoutStyle.Style.STLY_CENTER, bg, 0);
        // The same image goes on the PT layer and, through l3, on the PW layer, so both fills look
        // alike.
        gg.SetPTLayer(l);

        Image bg1 = MFUICommon.CreateImage("img_bosshp_bai", "/dynamic/zhandou/", ".png");
        UILayout l1 = new UILayout(UILayoutStyle.Style.STLY_CENTER);
        l1.InitFromImage(UILayoutStyle.Style.STLY_CENTER, bg1, 0);

        UILayout l2 = new UILayout(UILayoutStyle.Style.STLY_CENTER);
        l2.InitFromImage(UILayoutStyle.Style.STLY_CENTER, bg1, 0);

        UILayout l3 = new UILayout(UILayoutStyle.Style.STLY_CENTER);
        l3.InitFromImage(UILayoutStyle.Style.STLY_CENTER, bg, 0);

        gg.SetPWLayer(l3);
    }
    private void BossReplyHp(float cur,float total)
    {
        // Healing path, with no mask or drain. With total 1000 and mDan 4 each layer is 250, so
        // cur 620 gives dan 2 and value 120: gauges 0 and 1 fill, gauge 2 shows 0.48 and gauge 3
        // empties, on both fills.
        int dan = (int)(cur / (total / mDan));
        float value = cur % (total / mDan);
        for (int i = 0;i< mGaugeList.Count;i++)
        {
            var gauge = mGaugeList[i];
            // mPast is overwritten for every gauge, so after the loop it holds the partial ratio
            // only when the top gauge is the current layer, and 1 otherwise.
            if (i > dan)
            {
                gauge.Percent = 0;
                gauge.SetPWPercent(0);
                mPast = 1;
            }
            else if (i == dan)
            {
                gauge.Percent = Mathf.Clamp01(value / (total / mDan));
                gauge.SetPWPercent(Mathf.Clamp01(value / (total / mDan)));
                mPast =  Mathf.Clamp01(value / (total / mDan));

            }
            else if (i < dan)
            {
                gauge.Percent = 1;
                gauge.SetPWPercent(1);
                mPast = 1;
            }
        }
    }
    private void SetBossHp(float cur, float past, float total)
    {
        // No change does nothing; a rise is treated as healing and redrawn at once without
        // animation.
        if(cur==past)
        {
            return;
        }

        if(past<cur)
        {
            BossReplyHp(cur, total);
            return;
        }
        // From here on it is damage. last starts at the old HP, and lastUpdate holds the loss,
        // which UpdateGauge later drains in steps of one tenth.
        mCur = cur;
        mTotal = total;
        mNeed = past;
        last = mNeed;
        lastUpdate = mNeed - mCur;

        // The counter shows how many full layers sit below the current one: cur 620 with layer
        // size 250 shows x2. At 0 it is hidden.
        int dan = (int)(mCur / (mTotal / mDan));
        if(dan <= 0)
        {
            mHPNum.Visible = false;
        }
        else
        {
            mHPNum.Text = "x" + dan;
        }
        for (int i = 0; i < mGaugeList.Count; i++)
        {
            
            var gauge = mGaugeList[i];
            // Only the current layer's PT fill is redrawn and layers above are emptied; layers
            // below keep their state, and PW fills are left to UpdateGauge.
            if(i == dan)
            {
                if(i==0)
                {
                    // For layer 0 the plain ratio equals the remainder used for higher layers,
                    // because mCur is below one layer size.
                    gauge.Percent = Mathf.Clamp01(mCur / (mTotal /mDan));
                    int curDan = (int)(mCur / (mTotal / mDan));
                    int needDan = (int)(mNeed / (mTotal / mDan));
                    // If the previous mask stopped partway through a layer and this hit crosses
                    // into a lower layer, a mask from 0 to mPast first closes out that old span,
                    // which also resets mPast to 1.
                    if(mPast!=1f&&curDan!=needDan)
                    {
                        AddMaskImg(0);
                    }
                    AddMaskImg(mCur / ( mTotal / mDan));
                }
                else
                {
                    float value = (mCur % (mTotal / mDan)) / (mTotal / mDan);
                    gauge.Percent = Mathf.Clamp01(value);
                    int curDan = (int)(mCur / (mTotal / mDan));
                    int needDan = (int)(mNeed / (mTotal / mDan));
                    if (mPast != 1f && curDan != needDan)
                    {
                        AddMaskImg(0);
                    }
                    AddMaskImg((mCur % (mTotal / mDan)) / (mTotal / mDan));
                }
              
            }

            if(i>dan)
            {
                gauge.Percent = Mathf.Clamp01(0);
            }
        }
    }

    private void AddMaskImg(float ratio)
    {
        var img = mMaskImg.Clone()as UEImageBox;
        img.Visible = true;
        // With width 300, mPast 0.8 and ratio 0.48 the arguments are 144 and 96; the second is the
        // width of the HP just lost.
        img.SetDrawSize(img.Width * ratio,(img.Width* mPast -img.Width*ratio ));
        mHPCvs.AddChild(img);
        FadeAction fade = new FadeAction();
        fade.Duration = 0.25f;
        fade.TargetAlpha = .3f;
        fade.ActionFinishCallBack = FinishCallBack;
        img.AddAction(fade);
        // mPast moves to the new edge so the next hit's mask starts there; ratio 0 means the layer
        // was emptied, so the next mask starts from a full layer.
        mPast = ratio;
        if(ratio==0)
        {
            mPast = 1;
        }
    }

    private void FinishCallBack(IActionCompment sender)
    {
        // Each mask clone removes itself when its fade ends. Setting mStart here is what lets
        // UpdateGauge run, so the PW fill only starts trailing after the first mask has faded.
        UEImageBox img = sender as UEImageBox;
        img.Visible = false;
        img.RemoveFromParent(true);
        mStart = true;
        
    }

    /// <summary>
    /// Template cloned into each layer by InitGaugeList.
    /// </summary>
    private UEGauge mGaugeBefore;
    private UEGauge mGaugeAfter;
    private UEImageBox mMaskImg;
    /// <summary>
    /// Current HP, old HP before the hit, and total, stored by SetBossHp for UpdateGauge.
    /// </summary>
    private float mCur;
    private float mNeed;
    private float mTotal;

    /// <summary>
    /// Size of the latest hit; UpdateGauge subtracts a tenth of it per frame.
    /// </summary>
    private float lastUpdate;
    /// <summary>
    /// Trailing value shown by the PW fill, walking from the old HP down to mCur.
    /// </summary>
    private float last;

    /// <summary>
    /// Set by the first finished mask fade and cleared once last reaches 0.
    /// </summary>
    private bool mStart;

    private void UpdateGauge()
    {
        if(mStart)
        {
            // Steps are per frame, not per second, so a hit of 200 drains 20 per frame and takes
            // ten frames whatever the frame rate; the last step can go below mCur.
            if(last>mCur)
            {
                last -= lastUpdate / 10;
            }
            int dan = (int)(last / (mTotal / mDan));

            // With layer size 250, last 780 picks gauge 3 and sets its PW to 30/250 = 0.12; PW
            // fills above it are zeroed.
            var gauge = mGaugeList[dan];
            gauge.SetPWPercent((last % (mTotal / mDan)) / (mTotal / mDan));
            for (int i = 0; i < mGaugeList.Count; i++)
            {

                if (i > dan)
                {
                    mGaugeList[i].SetPWPercent(0);
                }
            }
            // Reaching 0 hides the whole boss canvas and stops the trail.
            if (last <= 0)
            {
                mBossCvs.Visible = false;
                mStart = false;
            }
        }


    }

    
}

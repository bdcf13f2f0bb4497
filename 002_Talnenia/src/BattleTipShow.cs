/*
 * Routes battle tips by integer type code to the UI handler or the FieldManager, emptying the
 * caller's string once a tip is used. A target tip that arrives before DoStart is kept and
 * replayed when DoStart runs. Heavy-hurt tips are throttled by Tip_JiGuan, which lets one through
 * only after HURTTIME seconds of Time.time have passed. Map-tag tips parse a "type;row;col"
 * string, mark that cell with an effect, and replace the caller's text with a warning line looked
 * up by type.
 */
using System;
using UnityEngine;

public class BattleTipShow
{
    /// <summary>
    /// Timer started at construction. IsEnd becomes true once more than HURTTIME seconds have
    /// passed since the last ReStart; e.g. restarted at 10.0, it is true just after 14.0.
    /// </summary>
    public class Tip_JiGuan
    {
        private float start;

        public Tip_JiGuan()
        {
            ReStart();
        }

        public bool IsEnd()
        {
            return Time.time - start > HURTTIME;
        }

        public void ReStart()
        {
            start = Time.time;
        }
    }

    private const string Sound1 = "/res/sound/PVP/";
    private const string Sound2 = ".mp3";
    public const string REDNUM = "zhengying00";
    public const string BLUENUM = "zhengying01";
    public const string TOTALTIME = "Over_Time";
    private static int HURTTIME = 4;
    /// <summary>
    /// These values are the int codes accepted by Show; MapTag is fixed at 999 and the others count
    /// up from 0.
    /// </summary>
    public enum TipType
    {
        Common,
        Target,
        ZhongXia,
        ZhongShang,
        ZhongShan,
        ShangPiao,
        PromptId,
        Sound,
        MapTag = 999,
    }
    private bool mIsStart;
    /// <summary>
    /// Sequence number passed to FieldManager.BattleTip. Most tip kinds pre-increment it, but
    /// ZhongXia reuses the current value, sharing the number of the tip before it.
    /// </summary>
    private int Index = 0;
    private IBattleHandler mUI;
    private FieldManager mFieldMgr;
    private BattleInit mData;
    private Tip_JiGuan mTip_JiGuan;
    /// <summary>
    /// Target tip held back until DoStart.
    /// </summary>
    private string mTarget;

    public BattleTipShow(IBattleHandler ui, FieldManager mgr, BattleInit _init)
    {
        mUI = ui;
        mFieldMgr = mgr;
        mData = _init;
        mTip_JiGuan = new Tip_JiGuan();
        mIsStart = false;
        mTarget = string.Empty;
    }

    public void DoStart()
    {
        mIsStart = true;
        // mIsStart is set first, so the replayed tip goes straight to FieldManager instead of
        // being stored again.
        if (!string.IsNullOrEmpty(mTarget))
        {
            DoBattleTarget(ref mTarget);
        }
    }

    /// <summary>
    /// Afterwards the FieldManager-backed tips are skipped by their null checks.
    /// </summary>
    public void Clear()
    {
        mUI = null;
        mFieldMgr = null;
    }

    public void Show(string s)
    {
        DoCommonTip(s);
    }

    /// <summary>
    /// Type codes not listed in TipType leave text untouched.
    /// </summary>
    public void Show(int type, ref string text)
    {
        switch (type)
        {
            case (int)TipType.Common:
                DoCommonTip(ref text);
                break;
            case (int)TipType.Target:
                 DoBattleTarget(ref text);
                break;
            case (int)TipType.ZhongXia:
                 DoJiGuanTip(ref text);
                 break;
            case (int)TipType.ZhongShang:
                 DoVipHurt(ref text);
                 break;
            case (int)TipType.ZhongShan:
                DoJiGuanHurt(ref text);
                break;
            case (int)TipType.ShangPiao:
                DoPiao(ref text);
                break;
            case (int)TipType.PromptId:
                DoPromptId(ref text);
                break;
            case (int)TipType.Sound:
                DoPlaySound(ref text);
                break;
            case (int)TipType.MapTag:
                DoMapTag(ref text);
                break;
        }
    }

    private void DoCommonTip(string text)
    {
        mUI.OnPVPTips(text);
    }

    /// <summary>
    /// The ref overload empties the caller's string after showing it; Show(string) uses the
    /// by-value overload.
    /// </summary>
    private void DoCommonTip(ref string text)
    {
        DoCommonTip(text);
        text = string.Empty;
    }

    private void DoBattleTarget(ref string text)
    {
        if (mFieldMgr != null)
        {
            // Before DoStart only the latest target text is kept; each earlier one is overwritten.
            if (mIsStart)
            {
                mFieldMgr.BattleTip(++Index, TipType.Target, text, false);
            }
            else
            {
                mTarget = text;
            }
        }
        text = string.Empty;
    }

    private void DoJiGuanTip(ref string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            // Text containing "@XXX" is sent with the last flag true, other text with false, and
            // empty text sends nothing.
            if (text.IndexOf("@XXX") > -1)
            {
                if (mFieldMgr != null)
                {
                    mFieldMgr.BattleTip(Index, TipType.ZhongXia, text, true);
                }
            }
            else
            {
                if (mFieldMgr != null)
                {
                    mFieldMgr.BattleTip(Index, TipType.ZhongXia, text, false);
                }
            }
        }
        text = string.Empty;
    }

    private void DoJiGuanHurt(ref string text)
    {
        // Heavy-hurt tips arriving within HURTTIME seconds of the last shown one are dropped,
        // though their text is still cleared.
        if (mTip_JiGuan != null && mTip_JiGuan.IsEnd())
        {
            mTip_JiGuan.ReStart();
            if (mFieldMgr != null)
            {
                mFieldMgr.BattleTip(++Index, TipType.ZhongShan, text, false);
            }
        }
        text = string.Empty;
    }

    private void DoVipHurt(ref string text)
    {
        if (mFieldMgr != null)
        {
            mFieldMgr.BattleTip(++Index, TipType.ZhongShang, text, false);
        }
        text = string.Empty;
    }

    private void DoPiao(ref string text)
    {
        if (mFieldMgr != null)
        {
            mFieldMgr.BattleTip(++Index, TipType.ShangPiao, text, false);
        }
        text = string.Empty;
    }

    private void DoPromptId(ref string text)
    {
        if (mFieldMgr != null)
        {
            mFieldMgr.TipMeaaage(text);
        }
        text = string.Empty;
    }

    // 剧情声音
    private void DoPlaySound(ref string text)
    {
        if (mFieldMgr != null)
		{
			// The clip path is Sound1 + text + Sound2, e.g. text "a1" gives
			// "/res/sound/PVP/a1.mp3".
			mFieldMgr.PlaySound(Sound1 + text + Sound2);
		}
        text = string.Empty;
    }
    private void DoMapTag(ref string text)
    {
        int index = 0;
        int type = 0;
        float row = 0;
        float col = 0;
        // Fields are taken by position, so a missing or unparsable field stays 0 and anything past
        // the third is ignored; e.g. "2;10.5;7" gives type 2, row 10.5, col 7.
        foreach (string _s in text.Split(';'))
        {
            if (index == 0)
            {
                int _type = 0;
                if (int.TryParse(_s, out _type))
                {
                    type = _type;
                }
            }
            if (index == 1)
            {
                float _row = 0;
                if (float.TryParse(_s, out _row))
				{
					row = _row;
				}
            }
            if (index == 2)
            {
                float _col = 0;
                if (float.TryParse(_s, out _col))
				{
					col = _col;
				}
            }
            index++;
        }

        OnMapTarget_Show(type, row, col);

        text = OnMapTarget_Talk(type);
    }

    /// <summary>
    /// The cell is converted to a Unity position and height-adjusted before an effect plays there.
    /// Types 1, 2 and 3 each have their own effect, and any other type only gets the OnMapTarget
    /// call.
    /// </summary>
    private void OnMapTarget_Show(int type, float x, float y)
    {
        if (mFieldMgr != null)
        {
            mFieldMgr.OnMapTarget(type, x, y);
             Vector3 vec = mFieldMgr.GetU3DPosByUnitCell(x, y);
            vec = mFieldMgr.AdjustHeight(vec);
            if (type == 1)
            {
                mFieldMgr.PlayEffect("/Region/zawu_gongji_01.assetBundles", vec);
            }
            if (type == 2)
            {
                mFieldMgr.PlayEffect("/Region/zawu_fangshou_01.assetBundles", vec);
            }
            if (type == 3)
            {
                mFieldMgr.PlayEffect("/Region/zawu_jihe_01.assetBundles", vec);
            }
        }
    }

    private string OnMapTarget_Talk(int type)
    {
        string s = string.Empty;
        // If the battleWarn entry is missing or the type is not 1 to 3, the result is empty, which
        // clears the caller's text.
        if(ItemManager.getInstance.gameDictMap.getValue("battleWarn", "gameDictMap1")!=null)
        {
            if (type == 1)
            {
                s = ItemManager.getInstance.gameDictMap.getValue("battleWarn", "gameDictMap1").getValue(1,"gameDictMap2");
            }
            if (type == 2)
            {
                s = ItemManager.getInstance.gameDictMap.getValue("battleWarn", "gameDictMap1").getValue(2, "gameDictMap2");
            }
            if (type == 3)
            {
                s = ItemManager.getInstance.gameDictMap.getValue("battleWarn", "gameDictMap1").getValue(3, "gameDictMap2");
            }
        }
        return s;
    }
}

/*
 * Tracks one potion item for a ZoneActor. Init reads the potion id and the allowed use count from
 * the actor's server data, and GetSlot finds the matching item slot. InitUI and UpdateUI send the
 * icon, remaining count and cooldown to a FieldManager, and UseItem sends use requests. Init must
 * run before the other calls, because the slot lookup and UseItem both compare against SalveId. If
 * the uses counted locally, or the uses plus the count still held, go above the server total, an
 * alert is shown and the application quits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonAI.ZoneClient;
using HerosCommon.Plugins;
using CommonAI.Zone;
using CommonAI.Zone.Helper;

public class ActorItems
{
    #region 属性
    private ZoneActor.ItemSlot SalveSlot = null;
    private int SalveCount = 0;
    private string SalveIcon = null;
    private TimeExpire<ItemTemplate> SalveCD = null;

    int SalveId;   //药水的道具id
    int SalveNumTotal { get; set; }  //药水总共使用量
    int SalveNumUsed { get; set; }    //药水已经使用数量

    #endregion
    #region 方法实现
    public void Init(ZoneActor actor)
    {
        // Clear resets the slot, count, icon and cooldown but not SalveId or the use counters;
        // those change only when the template lookup below succeeds.
        Clear();
        HerosUnitProperties prompt = actor.Info.Properties as HerosUnitProperties;
        if (prompt != null)
        {
            HerosUnitData data = prompt.ServerData;
            ItemTemplate salve = BattleTemplate.Templates.Templates.getItem(data.SalveId);
            if (salve != null)
            {
                SalveId = data.SalveId;
                SalveIcon = salve.IconName;
                GetSlot(actor);
                SalveNumTotal = data.SalveCount;
                SalveNumUsed = 0;
            }
        }
    }

    public void GetSlot(ZoneActor actor)
    {
        List<ZoneActor.ItemSlot> slots = actor.GetItemSlots();
        if (slots != null)
        {
            foreach (ZoneActor.ItemSlot slot in slots)
            {
                // The loop does not break on a match, so if several slots hold the potion the last
                // one wins.
                if (slot != null && slot.Data != null && slot.Data.ID == SalveId)
                {
                    SalveSlot = slot;
                    SalveCount = SalveSlot.Count;
                }
            }
            slots = null;
        }
    }
    public void Clear()
    {
        SalveCount = 0;
        SalveIcon = null;
        SalveSlot = null;
        SalveCD = null;
    }

    public void InitUI(FieldManager mgr)
    {
        //药水
        mgr.OnInitItem(SalveIcon, SalveCount);
    }

    public void UseItem(FieldManager mgr, int id)
    {
        if (id == SalveId)
        {
            if (mgr != null)
            {
                mgr.PlaySound("/res/sound/xueping.mp3");
            }
            if (BattleAPI.Type != BattleType.PVP)
            {
                // The count goes up before the check, so with SalveNumTotal 3 the fourth use makes
                // 4 > 3 and triggers the quit; in PVP nothing is counted or requested and only the
                // sound plays.
                SalveNumUsed++;
                if (SalveNumUsed > SalveNumTotal)
                {
                    MFUIAlertManager.Instance.ShowAlert("Salve", "NumUsedOutOfRange1", "OK", null, false);
                    Application.Quit();
                }
                GameSystem.GetGameSystem<BattleSystem>().RequestUseItem(SalveId, 1);
            }
        }
    }

    public void UpdateUI(FieldManager mgr, ZoneActor actor)
    {
        if (SalveSlot != null)
        {
            if (SalveCount != SalveSlot.Count)
            {
                SalveCount = SalveSlot.Count;
                // Example: total 5, used 2 and the slot now showing 4 gives 6 > 5, so the quit
                // path runs.
                if (SalveNumUsed + SalveCount > SalveNumTotal)
                {
                    MFUIAlertManager.Instance.ShowAlert("Salve", "NumUsedOutOfRange2", "OK", null, false);
                    Application.Quit();
                }
                mgr.OnUseItem(SalveCount);
            }

            if (SalveSlot.Data != null)
            {
                SalveCD = actor.GetCoolDownItem(SalveSlot.Data.ID);
                if (SalveCD != null)
                {
                    // Percent is inverted before it is sent, so 0.25 becomes 0.75.
                    mgr.OnItemCD(1.0f - SalveCD.Percent);
                }
            }
        }
        else
        {
            // With no slot yet, the lookup is retried on every call, and the count is reported
            // once a slot with a positive count is found.
            GetSlot(actor);
            if (SalveCount > 0)
            {
                mgr.OnUseItem(SalveCount);
            }
        }
    }
    #endregion
}

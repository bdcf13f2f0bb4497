/*
 * Queues notices about newly obtained equipment, titles, skills and "stronger" hints, and shows at
 * most one popup per category at a time. Each Add method pushes onto that category's list and
 * calls the matching refresh method. The refresh method checks the category's float cell and
 * whether MFUIMgr reports a fixed UI id as active, then takes the head of the queue and raises a
 * prompt through HerosPrompt.PromptWithData. A shown popup is registered through
 * Add(GetNewStuffTip) into tipsDict, and a non-null slot there blocks further prompts of that type
 * until Close or one of the Remove methods clears it. AddEquip, RemoveEquip, Remove(UIData) and
 * the refresh methods take lockObj around list and dictionary access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class GetNewStuffTipHelper
{
    /// <summary>
    /// Pack items waiting to be announced. AddEquip filters what goes in, and refreshEquipTips
    /// takes entries from the front.
    /// </summary>
    private List<Talnenia.Net.PackItem> mEquipList = new List<Talnenia.Net.PackItem>();


    private List<TitleInfo> mTitleList = new List<TitleInfo>();

    private List<NewSkillInfo> mSkillList = new List<NewSkillInfo>();

    private List<NewStrongerInfo> mStrongerList = new List<NewStrongerInfo>();

    /// <summary>
    /// Holds one slot per tip type with the popup currently registered, or null. A null slot is
    /// what lets a refresh method raise a new prompt of that type.
    /// </summary>
    private Dictionary<NewStuffTipType, GetNewStuffTip> tipsDict = new Dictionary<NewStuffTipType, GetNewStuffTip>();

    private System.Object lockObj = new System.Object();

    public GetNewStuffTipHelper()
    {
        // Every enum value is seeded with null, so the indexer reads in Close, Add, Remove and the
        // refresh methods never miss a key.
        foreach (NewStuffTipType type in Enum.GetValues(typeof(NewStuffTipType)))
        {
            tipsDict.Add(type, null);
        }
    }

    /// <summary>
    /// Only pack items that resolve to an EquipItem of the equip item type and whose profession
    /// matches the character's prof are considered. All others return before any queueing or
    /// refresh.
    /// </summary>
    public void AddEquip(Talnenia.Net.PackItem pd)
    {

        if (pd == null)
        {
            return;
        }
        var item = ItemManager.getInstance.getItem(pd.itemData);
        if (item == null)
        {
            return;
        }
        if (item.getItemType() != (int)ItemBase.ItemType.EQUIP)
        {
            return;
        }
        var equip = item as EquipItem;
        if (equip == null)
        {
            return;
        }
        var data = RoleDataManager.getInstance().characterInfo;

        if (data.prof != equip.getEquipProf())
        {
            return;
        }
        lock (lockObj)
        {
            // Items with identify 0 are queued unconditionally. Other items are compared with
            // whatever the role currently has equipped in the same place.
            if (equip.getIdentify() == 0)
            {
                mEquipList.Add(pd);
            }
            else
            {
                var rolepd = RoleDataManager.getInstance().getEquipDataByPlace(equip.getEquipPlace());
                var roleitem = rolepd as EquipItem;
                if (roleitem != null)
                {
                    // If the new color is higher than the worn one, it first tries to take over a
                    // queued identified item for the same place that it beats. For example, with
                    // worn color 2 and new color 4, a queued color-3 item is replaced, and a
                    // queued color-4 item is replaced only if the new power is greater. Returning
                    // here leaves the method, so refreshEquipTips at the end does not run for a
                    // replacement.
                    if (equip.getItemColor() > roleitem.getItemColor())
                    {
                        EquipItem otherEquip = null;
                        for (int i = 0; i < mEquipList.Count; ++i)
                        {
                            otherEquip = ItemManager.getInstance.getItem(mEquipList[i].itemData) as EquipItem;
                            if (otherEquip.getIdentify() != 0 && otherEquip.getEquipPlace() == equip.getEquipPlace())
                            {
                                if (equip.getItemColor() > otherEquip.getItemColor())
                                {
                                    mEquipList[i] = pd;
                                    return;
                                }
                                else if (equip.getItemColor() == otherEquip.getItemColor())
                                {
                                    if (equip.getPower() > otherEquip.getPower())
                                    {
                                        mEquipList[i] = pd;
                                        return;
                                    }
                                }
                            }

                        }
                        // If no queued item for that place was beaten, the new item is appended
                        // instead.
                        mEquipList.Add(pd);
                    }
                    else if (equip.getItemColor() == roleitem.getItemColor())
                    {
                        if (equip.getPower() > roleitem.getPower())
                        {
                            mEquipList.Add(pd);
                        }
                    }
                }
                else
                {
                    // Nothing is worn in that place, so any identified item is queued.
                    mEquipList.Add(pd);
                }
            }
        }

        refreshEquipTips(false);
    }
    /// <summary>
    /// Closes the equip tip when its pack index no longer appears in the role's pack list. The tip
    /// stays open if any pack entry still has that mIndex.
    /// </summary>
    public void RemoveEquip()
    {
        lock (lockObj)
        {
            var tip = tipsDict[NewStuffTipType.Equip];
            if (tip != null)
            {
                // tip.data must hold a boxed Int16, because unboxing it to any other type throws
                // InvalidCastException.
                Int16 index = (Int16)tip.data;
                bool needClose = true;
                foreach (var ndpack in RoleDataManager.getInstance().GetPackList())
                {
                    if (ndpack.mIndex == index)
                    {
                        needClose = false;
                        break;
                    }
                }
                if (needClose)
                {
                    Close(NewStuffTipType.Equip);
                }
            }
        }

    }
    /// <summary>
    /// Null titles are ignored. Skill and stronger entries need no null check because their types
    /// are structs.
    /// </summary>
    public void AddTitle(TitleInfo info)
    {
        if (info != null)
        {
            mTitleList.Add(info);
            refreshTitleTips(false);
        }
    }
    public void AddSkill(NewSkillInfo info)
    {
        mSkillList.Add(info);
        refreshSkillTips(false);
    }
    public void AddStronger(NewStrongerInfo data)
    {
        mStrongerList.Add(data);
        refreshStrongerTips(false);
    }
    /// <summary>
    /// Hides the registered popup, if there is one, and empties its slot so that the next refresh
    /// may raise a new prompt of that type.
    /// </summary>
    public void Close(NewStuffTipType type)
    {
        if (tipsDict[type] != null)
        {
            tipsDict[type].Hide();
        }
        tipsDict[type] = null;
    }
    /// <summary>
    /// Registers a shown popup under its TipType. Any earlier popup of the same type is hidden
    /// first, so only one stays per type, and null is ignored.
    /// </summary>
    public void Add(GetNewStuffTip stuff)
    {
        if (stuff != null)
        {
            if (tipsDict[stuff.TipType] != null)
            {
                tipsDict[stuff.TipType].Hide();
            }
            tipsDict[stuff.TipType] = stuff;
        }
    }

    /// <summary>
    /// Reacts to a UI being opened. Its full id is compared with the openFunTarget of known cells,
    /// and on a match that category's queue is dropped and its tip closed.
    /// </summary>
    public void Remove(UIData data)
    {
        var sys = GameSystem.GetGameSystem<RegionUISystem>();
        if (sys != null)
        {
            lock (lockObj)
            {
                var uint32 = data.ToFullId();
                var openCell = sys.GetCell("tab_roleBag");
                var equipOpenCell = sys.GetCell("tab_equipInherit");
                var auctionOpenCell = sys.GetCell("tab_auction");
                if ((openCell!=null && uint32 == openCell.openFunTarget) 
                    || (equipOpenCell != null && uint32 == equipOpenCell.openFunTarget)
                    || (auctionOpenCell!=null && uint32 == auctionOpenCell.openFunTarget)
                    )
                {
                    mEquipList.Clear();
                    Close(NewStuffTipType.Equip);
                }
                openCell = sys.GetCell("tab_title");
                if (openCell != null && uint32 == openCell.openFunTarget)
                {
                    mTitleList.Clear();
                    Close(NewStuffTipType.Title);
                }
                openCell = sys.GetCell("tab_skillTree");
                if (openCell != null && uint32 == openCell.openFunTarget)
                {
                    mSkillList.Clear();
                    Close(NewStuffTipType.Skill);
                }
                // The index advances only when nothing is removed, so the element shifted into
                // position i is still checked. With [A,B,C] where A and B match, A and then B are
                // removed at index 0, and C is checked before i moves to 1.
                for (int i = 0; i < mStrongerList.Count; )
                {
                    openCell = sys.GetCell(mStrongerList[i].GameHelp.gameHelpOpenFun);
                    if (openCell.openFunTarget == uint32)
                    {
                        mStrongerList.RemoveAt(i);
                    }
                    else
                    {
                        ++i;
                    }
                }
                // The stronger tip closes only when its targetData compares equal to the opened
                // UIData with ==. Queued entries were already pruned above.
                if (tipsDict[NewStuffTipType.Stronger] != null && tipsDict[NewStuffTipType.Stronger].targetData == data)
                {
                    Close(NewStuffTipType.Stronger);
                }
            }
        }
    }

    /// <summary>
    /// Unregisters a popup and hides it. If a different popup occupies the slot, that one is hidden
    /// as well, and the slot ends up null either way.
    /// </summary>
    public void Remove(GetNewStuffTip stuff)
    {
        if (stuff != null)
        {
            if (tipsDict[stuff.TipType] != stuff && tipsDict[stuff.TipType] != null)
            {
                tipsDict[stuff.TipType].Hide();
            }
            tipsDict[stuff.TipType] = null;
            stuff.Hide();
        }

    }

    /// <summary>
    /// Every refresh runs with needShowAgain false. Only empty slots get a new prompt, and popups
    /// already registered are not shown again.
    /// </summary>
    public void ShowTips()
    {
        refreshEquipTips(false);
        refreshSkillTips(false);
        refreshTitleTips(false);
        refreshStrongerTips(false);
    }

    /// <summary>
    /// A refresh returns early only when the cell exists and is switched off, so a missing system
    /// or cell does not block it. When the slot is empty it takes one queued item and prompts, but
    /// this method never fills the slot itself. When the slot is occupied, it calls Show again only
    /// if needShowAgain is true, and every call in this file passes false.
    /// </summary>
    private void refreshEquipTips(bool needShowAgain = false)
    {
        var sys = GameSystem.GetGameSystem<RegionUISystem>();
        if (sys != null)
        {
            var openCell = sys.GetCell("float_newEquip");
            if (openCell != null && !openCell.IsTurnOn)
            {
                return;
            }
        }
        if (MFUIMgr.GetInstance().IsActive(537001983))
        {
            lock (lockObj)
            {
                if (tipsDict[NewStuffTipType.Equip] == null )
                {
                    if (mEquipList.Count > 0)
                    {
                        var pd = mEquipList[0];
                        // The entry is removed before the cast is checked, so an entry that does
                        // not resolve to an EquipItem is dropped without a prompt.
                        mEquipList.RemoveAt(0);
                        var item = ItemManager.getInstance.getItem(pd.itemData) as EquipItem;
                        if (item != null)
                        {
                            Talnenia.Net.Message message = null;
                            if (item.getIdentify() == 0)
                            {
                                message = new Talnenia.Net.Message();
                                message.id = 60300052;
                            }
                            else
                            {
                                message = new Talnenia.Net.Message();
                                message.id = 60300052;
                            }
                            HerosPrompt.PromptWithData(message, pd);
                        }
                    }
                }
                else if (needShowAgain)
                {
                    tipsDict[NewStuffTipType.Equip].Show();
                }
            }
        }
    }

    /// <summary>
    /// Follows the same pattern as refreshEquipTips, gated by the float_newTitle cell and prompting
    /// with the title info as data.
    /// </summary>
    private void refreshTitleTips(bool needShowAgain = false)
    {
        var sys = GameSystem.GetGameSystem<RegionUISystem>();
        if (sys != null)
        {
            var openCell = sys.GetCell("float_newTitle");
            if (openCell != null && !openCell.IsTurnOn)
            {
                return;
            }
        }
        if (MFUIMgr.GetInstance().IsActive(537001983))
        {
            lock (lockObj)
            {
                if (tipsDict[NewStuffTipType.Title] == null )
                {
                    if (mTitleList.Count > 0)
                    {
                        var info = mTitleList[0];
                        mTitleList.RemoveAt(0);
                        Talnenia.Net.Message message = new Talnenia.Net.Message();
                        message.id = 60300054;
                        HerosPrompt.PromptWithData(message, info);
                    }
                }
                else if (needShowAgain)
                {
                    tipsDict[NewStuffTipType.Title].Show();
                }
            }
        }
    }

    /// <summary>
    /// Follows the same pattern, gated by the float_newSkill cell and prompting with the skill info
    /// as data.
    /// </summary>
    private void refreshSkillTips(bool needShowAgain = false)
    {
        
        var sys = GameSystem.GetGameSystem<RegionUISystem>();
        if (sys != null)
        {
            var openCell = sys.GetCell("float_newSkill");
            if (openCell != null && !openCell.IsTurnOn)
            {
                return;
            }
        }
        if (MFUIMgr.GetInstance().IsActive(537001983))
        {
            lock (lockObj)
            {
                if (tipsDict[NewStuffTipType.Skill] == null )
                {
                    if (mSkillList.Count > 0)
                    {
                        var info = mSkillList[0];
                        mSkillList.RemoveAt(0);
                        Talnenia.Net.Message message = new Talnenia.Net.Message();
                        message.id = 60300053;
                        HerosPrompt.PromptWithData(message, info);
                    }
                }
                else if (needShowAgain)
                {
                    tipsDict[NewStuffTipType.Skill].Show();
                }
            }
        }
    }

    /// <summary>
    /// Follows the same pattern, gated by the float_handbook cell and prompting with the stronger
    /// info as data.
    /// </summary>
    private void refreshStrongerTips(bool needShowAgain = false)
    {
        
        var sys = GameSystem.GetGameSystem<RegionUISystem>();
        if (sys != null)
        {
            var openCell = sys.GetCell("float_handbook");
            if (openCell != null && !openCell.IsTurnOn)
            {
                return;
            }
        }
        if (MFUIMgr.GetInstance().IsActive(537001983))
        {
            lock (lockObj)
            {
                if (tipsDict[NewStuffTipType.Stronger] == null )
                {
                    if (mStrongerList.Count > 0)
                    {
                        var info = mStrongerList[0];
                        mStrongerList.RemoveAt(0);
                        Talnenia.Net.Message message = new Talnenia.Net.Message();
                        message.id = 60300109;
                        HerosPrompt.PromptWithData(message, info);
                    }
                }
                else if (needShowAgain)
                {
                    tipsDict[NewStuffTipType.Stronger].Show();
                }
            }
        }
    }

    /// <summary>
    /// Hides and clears every tip slot. The queued lists are left untouched.
    /// </summary>
    public void Dispose()
    {
        foreach (NewStuffTipType type in Enum.GetValues(typeof(NewStuffTipType)))
        {
            Close(type);
        }
    }

    /// <summary>
    /// 技能结构
    /// </summary>
    public struct NewSkillInfo
    {
        public int skillId;
        public string tipsName;
        public string tipsIcon;
        public int skillType;
        public int skillQuality;
    }
    /// <summary>
    /// 可增强属性的结构
    /// </summary>
    public struct NewStrongerInfo
    {
        /// <summary>
        /// Its gameHelpOpenFun names the cell that Remove(UIData) looks up to decide whether
        /// opening a UI removes this entry.
        /// </summary>
        public GameHelpCsv GameHelp;
        public float Percent;
    }
    /// <summary>
    /// 弹出框类型
    /// </summary>
    public enum NewStuffTipType
    {
        Title,
        Skill,
        Equip,
        Stronger,
    }

}

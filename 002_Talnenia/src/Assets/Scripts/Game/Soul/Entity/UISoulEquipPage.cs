/*
 * Builds the soul equip page from a layout file: one EquipSlot for each soul groove table entry,
 * tied to named child widgets and tagged with that entry's key, plus fighting power and VIP
 * labels. RefreshSpiritEquip refills every slot from the fighting spirit system using that tag,
 * and the lookup methods read an FSItem found as a slot canvas's first child. The property button
 * creates one character property panel on first use and adds it to the parent panel. Dispose
 * closes the 3D character view and releases that panel.
 */
using System.Collections.Generic;
using Game.Guild.Overview;
using CommonUI.UI;
using CommonUI.Layout;
using CommonUI.Editor.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Soul.Entity
{
    public class UISoulEquipPage : UICompment, IRefreshData
    {
        private CommonUI.Editor.UI.UERoot mRoot;
        private UECanvas mCvsCharact;
        private UELabel mLabelFightingCap;//玩家战斗力
        private UELabel mLabelVipLevel;//vip等级
        private UETextButton mBtnProperty;   // mdy : 100091

        private MFUICharacterPropertyPanel mCharacterPropertyPanel = null;

        private MFUISoulPanel uiBase;
        private int SlotNum = 8; //默认是8个插槽
        /// <summary>
        /// Slots are kept in table iteration order; each one's position is the count passed to its
        /// constructor.
        /// </summary>
        private List<EquipSlot> mCvsEquipList = new List<EquipSlot>();

        public UISoulEquipPage(MFUISoulPanel uiBase)
            : base(null)
        {
            this.uiBase = uiBase;
            mRoot = (CommonUI.Editor.UI.UERoot)CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanhun/ZhuangBei.gui.xml");
            this.AddChild(mRoot);
            FindCompment();
            Init();
        }
        protected void FindCompment()
        {
            mBtnProperty = this.mRoot.GetUI("Btn_shuxing") as UETextButton;    // mdy : 100091
            mBtnProperty.OnTouchClick = OnBtn_Property;     // mdy : 100091

            mCvsCharact = this.mRoot.GetUI("juese") as UECanvas;
            mLabelFightingCap = this.mRoot.GetUI("zhanli_shuzhi") as UELabel;
            mLabelVipLevel = this.mRoot.GetUI("vip_shuzhi") as UELabel;
            ADictionary<int, SoulGrooveCsv> map = ItemManager.getInstance.soulGrooveMap;
            byte count = 0;
            foreach (KeyValuePair<int, SoulGrooveCsv> kvp in map)
            {
                UECanvas slot = this.mRoot.GetUI("k" + kvp.Value.soulGrooveId) as UECanvas;
                // The tag is the table key, not the groove id; RefreshSpiritEquip and
                // GetEquipSlotByIndex match slots by this tag.
                slot.UserTag = kvp.Key;
                EquipSlot item = new EquipSlot(slot, count, kvp.Value);
                item.mLocked = this.mRoot.GetUI("s" + kvp.Value.soulGrooveId) as UEImageBox;
                item.mTips = this.mRoot.GetUI("sz" + kvp.Value.soulGrooveId) as UELabel;
                item.mCanEquipImg = this.mRoot.GetUI("Img_tx" + kvp.Value.soulGrooveId) as UEImageBox;
                item.UpdateRangeList(uiBase);
                mCvsEquipList.Add(item);
                count++;
            }
        }

        // mdy : 100091
        void OnBtn_Property(CommonUI.Node.DisplayNode sender)
        {
            // The panel is created once and reused; each click refreshes its values and adds it to
            // the parent panel again.
            if (null == mCharacterPropertyPanel)
            {
                mCharacterPropertyPanel = new MFUICharacterPropertyPanel();
            }
            mCharacterPropertyPanel.ShowAttrAndCombat();
            this.uiBase.AddChild(mCharacterPropertyPanel);
        }

        public void Init()
        {
            // Filled once at construction from role data, using combat type 0.
            mLabelVipLevel.Text = RoleDataManager.getInstance().characterInfo.vipLvl.ToString();
            mLabelFightingCap.Text = RoleDataManager.getInstance().GetCombatByType(0).ToString();
        }
        public void updateEquipVipLevel()
        {
            // Re-runs each slot's range update against the parent panel, for example after the VIP
            // level changes.
            for (int i = 0; i < mCvsEquipList.Count; i++)
            {
                mCvsEquipList[i].UpdateRangeList(uiBase);
            }
        }
        public void OpenCharacter3D()
        {
            // Paired with CloseCharacter3D, which passes false and no player data for the same
            // canvas; Dispose calls the close.
            Character3DController.Update3D(true, RoleDataManager.getInstance().characterInfo.prof,
                Character3DController.OpenType.CHARATOR_PACK, GameData.Instance.m_Data_PlayerInfo, mCvsCharact);
        }
        public void CloseCharacter3D()
        {
            Character3DController.Update3D(false, RoleDataManager.getInstance().characterInfo.prof,
                Character3DController.OpenType.CHARATOR_PACK, null, mCvsCharact);
        }
        /// <summary>
        /// 设置特征相机的参数，正交相机使用
        /// </summary>
        /// <param name="mFeatureCamera"></param>
        public void SetFeatureCameraSize(Camera mFeatureCamera)
        {
            // A null camera is ignored; otherwise the orthographic size is set to a fixed value.
            if (mFeatureCamera == null)
                return;
            mFeatureCamera.orthographicSize = 1.48f;

        }
        public void RefreshSpiritEquip()
        {
            FightingSpiritSystem system = GameSystem.GetInstance().GetFightingSpiritSystem();
            List<SpiritData> spiritList = system.GetSpiritEquipList();
            for (int j = 0; j < mCvsEquipList.Count; j++)
            {
                EquipSlot item = mCvsEquipList[j];
                // Each slot is emptied first, then given a new FSItem for the spirit equipped
                // under its tag, or null when none is.
                item.mCvsSlot.RemoveAllChildren(true);
                SpiritData spirit = system.GetEquipSpiritInfo(item.mCvsSlot.UserTag);
                if (null != spirit)
                {
                    FSItem fsItem = new FSItem(this.uiBase);
                    fsItem.SpiritInfo = spirit;
                    fsItem.X = fsItem.Y = 2;
                    mCvsEquipList[j].setSoul(fsItem);
                }
                else
                {
                    mCvsEquipList[j].setSoul(null);
                }
            }
        }
        public FSItem GetEquipSlotByIndex(int index)
        {
            for (int i = 0; i < mCvsEquipList.Count; i++)
            {
                // index is compared with the slot's tag, not its list position; the method returns
                // null when no slot matches or the matching slot holds no FSItem.
                if (mCvsEquipList[i].mCvsSlot.UserTag == index && mCvsEquipList[i].mCvsSlot.NumChildren > 0 && mCvsEquipList[i].mCvsSlot.GetChildAt(0) is FSItem)
                {
                    return mCvsEquipList[i].mCvsSlot.GetChildAt(0) as FSItem;
                }
            }
            return null;
        }
        public bool GetEquipSlotExist(string itemName, int index)
        {
            for (int i = 0; i < mCvsEquipList.Count; i++)
            {
                if (mCvsEquipList[i].mCvsSlot.NumChildren > 0 && mCvsEquipList[i].mCvsSlot.GetChildAt(0) is FSItem)
                {
                    FSItem fs = mCvsEquipList[i].mCvsSlot.GetChildAt(0) as FSItem;
                    // Slot index is skipped, so only a spirit with the same display name in
                    // another slot counts. For example, the name in slots 1 and 3 with index 1
                    // returns true.
                    if (fs.mSpiritInfo.itemSnap.getItemNameLang() == itemName && mCvsEquipList[i].mCvsSlot.UserTag != index)
                    {
                        return true;
                    }
                }
            }
            return false; 
        }
        public void RequestData(byte flag = 0)
        {
            // The flag is ignored; every request rebuilds all slots.
            RefreshSpiritEquip();
        }
        public override void Dispose()
        {
            // Closes the 3D view first, then detaches the button handler and removes and disposes
            // the property panel before the base dispose.
            CloseCharacter3D();
            if (null != mBtnProperty)
            {
                mBtnProperty.OnTouchClick = null;
                mBtnProperty = null;
            }
            if (null != mCharacterPropertyPanel)
            {
                mCharacterPropertyPanel.RemoveFromParent(false);
                mCharacterPropertyPanel.Dispose();
                mCharacterPropertyPanel = null;
            }
            uiBase = null;
            mRoot = null;
            base.Dispose();
        }
    }
}

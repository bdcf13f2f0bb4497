/*
 * A centred dialog of five quality toggles whose selection goes to the parent panel's
 * SpiritConvertOptionCallback and is kept in the saved quality settings. Init binds the toggles,
 * giving each a consecutive tag, and restores their states from OptionsSystem's quality dictionary
 * by that tag. Confirm gathers the selected qualities as numbers 1 to 5, calls the parent, writes
 * every toggle back to the dictionary, saves it and closes. Cancel closes without saving.
 */
using System.Collections.Generic;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;

namespace Assets.Scripts.Game.Soul.Entity
{
    public class UISpiritConvertPage : MaskScreenUI
    {
        private UERoot root;
        private UELabel mBiaotou;
        private UEToggleButton mChecked1;
        private UEToggleButton mChecked2;
        private UEToggleButton mChecked3;
        private UEToggleButton mChecked4;
        private UEToggleButton mChecked5;
        private UELabel mLv;
        private UELabel mLan;
        private UELabel mZi;
        private UELabel mCheng;
        private UELabel mTip;
        private UETextButton mBtn_quxiao;
        private UETextButton mBtn_queding;

        private MFUISoulPanel parent;
        private Dictionary<int, bool> mConvertMap;
        private UEToggleButton[] mCheckedList = new UEToggleButton[5];

        public UISpiritConvertPage(MFUISoulPanel parent)
        {
            this.parent = parent;
            root = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanhun/YiJianFenJie.gui.xml");
            AddChild(root);
            // The shift by 1 halves the spare space, so a 1280-wide screen and an 800-wide root
            // give X = 240.
            root.X = (int)(MFUISystem.UIStage.SCREEN_WIDTH - root.Width) >> 1;
            root.Y = (int)(MFUISystem.UIStage.SCREEN_HEIGHT - root.Height) >> 1;
            Init();
        }

        public override void Init()
        {
            mBiaotou = root.GetUI("biaotou") as UELabel;
            // BindCheckButton also fills mCheckedList, which the restore loop below reads, so
            // these calls must come first.
            mChecked1 = BindCheckButton(0);
            mChecked2 = BindCheckButton(1);
            mChecked3 = BindCheckButton(2);
            mChecked4 = BindCheckButton(3);
            mChecked5 = BindCheckButton(4);
            mLv = root.GetUI("lv") as UELabel;
            mLan = root.GetUI("lan") as UELabel;
            mZi = root.GetUI("zi") as UELabel;
            mCheng = root.GetUI("cheng") as UELabel;
            mTip = root.GetUI("Tip") as UELabel;
            mBtn_quxiao = root.GetUI("Btn_quxiao") as UETextButton;
            mBtn_queding = root.GetUI("Btn_queding") as UETextButton;
            mBtn_quxiao.OnTouchClick += OnBtn_quxiaoClick;
            mBtn_queding.OnTouchClick += OnBtn_quedingClick;

            mConvertMap = OptionsSystem.Option.GetQualitySettingDict();
            for (int i = 0; i < mCheckedList.Length; i++)
            {
                bool selected;
                // A toggle whose tag is not in the saved dictionary keeps the state from the
                // layout file.
                if (mConvertMap.TryGetValue(mCheckedList[i].UserTag, out selected))
                {
                    mCheckedList[i].IsSelect = selected;
                }
            }
        }

        private UEToggleButton BindCheckButton(int index)
        {
            UEToggleButton button = root.GetUI("Checked" + (index + 1)) as UEToggleButton;
            // These consecutive tags, one per toggle, are the keys of the saved quality
            // dictionary.
            button.UserTag = 401404000 + index;
            mCheckedList[index] = button;
            return button;
        }

        public override void UnInit()
        {
            if (mCheckedList != null)
            {
                for (int i = 0; i < mCheckedList.Length; i++)
                {
                    mCheckedList[i] = null;
                }
                mCheckedList = null;
            }
            // Clearing the handlers stops the buttons from calling into this page.
            mBtn_quxiao.OnTouchClick = null;
            mBtn_queding.OnTouchClick = null;
            parent = null;
            root = null;
            mBiaotou = null;
            mChecked1 = null;
            mChecked2 = null;
            mChecked3 = null;
            mChecked4 = null;
            mChecked5 = null;
            mLv = null;
            mLan = null;
            mZi = null;
            mCheng = null;
            mTip = null;
            mBtn_quxiao = null;
            mBtn_queding = null;
            mConvertMap = null;
        }

        private void OnBtn_quxiaoClick(DisplayNode sender)
        {
            CloseSelf();
        }

        private void OnBtn_quedingClick(DisplayNode sender)
        {
            // Without a parent nothing happens, and the dialog stays open.
            if (parent != null)
            {
                List<byte> qualities = new List<byte>();
                for (int i = 0; i < mCheckedList.Length; i++)
                {
                    if (mCheckedList[i].IsSelect)
                    {
                        // Toggle index i maps to quality i + 1, so selecting the first and third
                        // gives [1, 3]; with nothing selected the list is empty.
                        qualities.Add((byte)(i + 1));
                    }
                }
                // The callback receives the selection before it is saved and the dialog closes.
                parent.SpiritConvertOptionCallback(true, qualities);
                SaveData();
                CloseSelf();
            }
        }

        private void SaveData()
        {
            // Every toggle is written, selected or not, and keys missing from the dictionary are
            // added; then the whole dictionary is saved.
            if (mConvertMap != null)
            {
                for (int i = 0; i < mCheckedList.Length; i++)
                {
                    int tag = mCheckedList[i].UserTag;
                    if (mConvertMap.ContainsKey(tag))
                    {
                        mConvertMap[tag] = mCheckedList[i].IsSelect;
                    }
                    else
                    {
                        mConvertMap.Add(tag, mCheckedList[i].IsSelect);
                    }
                }
                OptionsSystem.Option.SaveQualitySettingDict(mConvertMap);
            }
        }

        protected override void CloseSelf()
        {
            RemoveFromParent(false);
        }

        public override void Dispose()
        {
            // UnInit drops every reference before the base disposal runs.
            UnInit();
            base.Dispose();
        }
    }
}

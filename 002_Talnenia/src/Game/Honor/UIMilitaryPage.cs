/*
 * Shows the player's military rank page. The constructor resolves the labels and the upgrade
 * button from a named canvas once. setData then copies the honor system's stored
 * HonorMilitaryResponse into them, so that response must be stored before setData runs. The
 * upgrade button only sends a request, and after Dispose the page must not be used again.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Editor.UI;

namespace Game.Honor
{
    /// <summary>
    /// 军衔模块
    /// </summary>
    public class UIMilitaryPage
    {
        private UECanvas mRoot;
        // 玩家基本信息
        private UELabel lbName;
        private UELabel lbLevel;
        private UELabel lbHonor;
        private UELabel lbRank;
        // 军衔属性
        private UELabel[] prop;

        //升级信息 
        private UELabel lbNeedHonor;
        private UELabel lbNeedRank;
        private UETextButton btnUpgrade;
        private UECanvas militaryPanel;
        private UELabel lbMax;


        /// <summary>
        /// The cast yields null if root is not a UECanvas, and FindCompment then fails on its first
        /// lookup; the field is assigned first because FindCompment also reads mRoot.
        /// </summary>
        public UIMilitaryPage(DisplayNode root)
        {
            UECanvas mRoot = root as UECanvas;
            this.mRoot = mRoot;
            FindCompment(this.mRoot);
        }

        private void FindCompment(UECanvas canvas)
        {
            // Each lookup uses a fixed child name with an as-cast, so a renamed or retyped child
            // leaves its field null and fails later in setData.
            lbName = canvas.GetUI("Txt_mingcheng") as UELabel;
            lbLevel = canvas.GetUI("Txt_dengji") as UELabel;
            lbHonor = canvas.GetUI("Txt_rongyu") as UELabel;
            lbRank = canvas.GetUI("Txt_rank") as UELabel;

            prop = new UELabel[4];
            prop[0] = canvas.GetUI("Txt_shuxing1") as UELabel;
            prop[1] = canvas.GetUI("Txt_shuxing2") as UELabel;
            prop[2] = canvas.GetUI("Txt_shuxing3") as UELabel;
            prop[3] = canvas.GetUI("Txt_shuxing4") as UELabel;

            lbNeedHonor = canvas.GetUI("Txt_rongyushuzhi") as UELabel;
            lbNeedRank = canvas.GetUI("Txt_rankzhi") as UELabel;
            btnUpgrade = canvas.GetUI("Btn_shengji") as UETextButton;
            btnUpgrade.SetSound("OK", DisplayStage.TouchType.Down);
            btnUpgrade.OnTouchClick = OnView_Click;

            // canvas and mRoot are the same object here, because the constructor passes
            // this.mRoot.
            militaryPanel = mRoot.GetUI("Cvs_shengjixinxi") as UECanvas;
            lbMax = mRoot.GetUI("Txt_manjixinxi") as UELabel;
        }
        public void setData()
        {
            HonorMilitaryResponse info = GameSystem.GetInstance().GetHonorSystem().honorMilitaryResponse;
            // All four property labels are blanked first, so labels beyond the number of propList
            // entries stay empty instead of keeping earlier text.
            for (int i = 0; i < prop.Length; ++i)
            {
                prop[i].Text = string.Empty;
            }
            lbName.Text = info.militaryRankName;
            lbLevel.Text = info.milytaryRankLevel.ToString();
            lbHonor.Text = info.honor.ToString();
            lbRank.Text = info.RANK.ToString();
            lbNeedHonor.Text = info.upLvlNeedHonor.ToString();
            lbNeedRank.Text = info.upLvlNeedRank.ToString();

            // At most four entries are shown, in dictionary enumeration order; with six entries
            // the first four fill prop[0..3] and the other two are skipped.
            uint i2 = 0;
            string str;
            foreach (KeyValuePair<byte, int> kvp in info.propList)
            {
                if (i2 < prop.Length)
                {
                    str = TextConstant.PropTypeToString(kvp.Key);
                    prop[i2].Text = string.Format(str, kvp.Value);
                    i2++;
                }
            }
            // This runs after the loop, so for level 0 the constant text replaces whatever the
            // first property label received.
            if (info.milytaryRankLevel == 0)
            {
                lbName.Text = TextConstant.GetValue(TextConstantName.HONOR_RANK_NULL);
                prop[0].Text = TextConstant.GetValue(TextConstantName.HONOR_RANK_NULL);
            }
            // Only 1 enables upgrading; any other value disables the button, hides the upgrade
            // panel and shows lbMax.
            if (info.isUpgrade == 1)
            {
                btnUpgrade.Disable = false;
                btnUpgrade.Enable = true;
                militaryPanel.Visible = true;
                lbMax.Visible = false;
            }
            else
            {
                btnUpgrade.Disable = true;
                btnUpgrade.Enable = false;
                militaryPanel.Visible = false;
                lbMax.Visible = true;
            }
        }

        /// <summary>
        /// Only sends the upgrade request; the labels change only when setData is called again.
        /// </summary>
        private void OnView_Click(DisplayNode sender)
        {
            GameSystem.GetInstance().GetHonorSystem().requestHonorUpgradeMilitary();
        }

        public void Dispose()
        {
            btnUpgrade.OnTouchClick = null;
            btnUpgrade = null;
            mRoot = null;
            lbName = null;
            lbLevel = null;
            lbHonor = null;
            lbRank = null;
            lbNeedHonor = null;
            lbNeedRank = null;
            militaryPanel = null;
            lbMax = null;
            if (prop != null)
            {
                for (int i = 0; i < prop.Length; i++)
                {
                    prop[i] = null;
                }
                prop = null;
            }
        }

    }
}

/*
 * Supplies the three list cells used by the honor screens: a military-rank entry, a leaderboard
 * row and a daily-reward slot. Each cell looks up its child controls by name in a prebuilt canvas,
 * fills them in setData, and passes touches back to its owning panel or to the honor system. The
 * rank entry compares its id with the player's current rank, read from the honor system's last
 * military response, to decide whether its button shows as selected. setData must run before any
 * touch handler fires, because the handlers read the stored entity or win count.
 */
using Talnenia.Net;

using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.Action;
using CommonUI.Gemo;
using CommonUI.Display;
using CommonUI.Loader;
using JsonFx.Json;
using CommonUI.UI;


//=====================================
// 称号、军阶里使用的所有列表cell
//=====================================

namespace Game.Honor.Entity {
    /// <summary>
    /// Wraps a template node so that one canvas instance fills the whole cell, then binds its
    /// children and touch handlers.
    /// </summary>
    public class MilitarySingletion : UECanvas {
        private UEImageBox img;
        private UELabel name;
        private UEToggleButton btnView;

        private MFUIHonorRankPanel parent;
        private MilitaryRankEntity entity;

        private int militaryId;
        
        /// <summary>
        /// root must be a UECanvas; the cell copies its bounds and re-parents it at the origin so
        /// the template lines up with the cell exactly.
        /// </summary>
        public MilitarySingletion(CommonUI.Node.DisplayNode root, MFUIHonorRankPanel parent) {
            this.Bounds = root.Bounds;
            this.parent = parent;
            UECanvas panel = root as UECanvas;
            panel.Visible = true;
            panel.X = panel.Y = 0;
            this.AddChild(panel);
            FindCompment(panel);
        }

        private void FindCompment(UECanvas canvas) {
            this.img      = canvas.GetUI("Img_junxianICON") as UEImageBox;
            this.name     = canvas.GetUI("Txt_junxianmingcheng") as UELabel;
            this.btnView  = canvas.GetUI("Btn_junxian") as UEToggleButton;
            // The toggle button is disabled and children stop handling input, so touches reach
            // this cell's own handlers and the button only works as the selected-rank marker set
            // in setMilitary.
            btnView.Enable = false;
            EnableChildren = false;

            // A long touch opens the tip, and both touch end and touch out close it, so the tip
            // stays visible only while the finger is held on the cell.
            this.OnLongTouch = new LongTouchEventHandler(OnView_Click);
            this.OnTouchEnd = new TouchEndEventHandler(OnClose_Click);
            this.OnTouchOut = new TouchOutEventHandler(OnClose_Click);
        }

        public void setData(MilitaryRankEntity entity){
            this.entity = entity;
            this.name.Text = entity.name;
            this.img.SetImage(parent.GetImage("Icon/rankicon/", entity.icon), null);
            setMilitary();
        }

        /// <summary>
        /// Re-reads the current rank on every call, so it can refresh the highlight after a rank
        /// change without rebinding the entity; for example entity id 3 with current rank 3 selects
        /// the button, and any other id clears it.
        /// </summary>
        public void setMilitary() {
            this.militaryId = GameSystem.GetInstance().GetHonorSystem().honorMilitaryResponse.militaryRankId;
            if (entity.id == militaryId) {
                btnView.IsSelect = true;
            }else {
                btnView.IsSelect = false;
            }
        }

        private void OnView_Click(CommonUI.Node.DisplayNode sender){
            parent.openTips(entity);
        }

        private void OnClose_Click(CommonUI.Node.DisplayNode sender){
            parent.closeTips();
        }

        public override void Dispose() {
            parent = null;
            entity = null;
            img = null;
            name = null;
            btnView = null;
            OnLongTouch = null;
            OnTouchEnd = null;
            base.Dispose();
        }
    }

    //排行榜Cell
    public class RankSingletion : UECanvas {
        private UELabel lbOrder;
        private UEImageBox img;
        private UELabel lbName;
        private UELabel lbRank;
        private UIMilitaryRankPage parent;
        private HonorMilitaryRankEntity entity;
        
        /// <summary>
        /// Same template adoption as the military cell; root must be a UECanvas.
        /// </summary>
        public RankSingletion(CommonUI.Node.DisplayNode root, UIMilitaryRankPage parent) {
            this.parent = parent;
            this.Bounds = root.Bounds;
            UECanvas panel = root as UECanvas;
            panel.Visible = true;
            panel.X = panel.Y = 0;
            this.AddChild(panel);
            FindCompment(panel);
        }

        private void FindCompment(UECanvas canvas) {
            this.lbOrder = canvas.GetUI("Txt_paiming") as UELabel;
            this.img     = canvas.GetUI("Img_junxianicon") as UEImageBox;
            this.lbName  = canvas.GetUI("Txt_mingcheng") as UELabel;
            // The name label is made touchable so that clicking a player's name reaches the parent
            // page.
            lbName.Enable = true;
            lbName.OnTouchClick = new TouchClickEventHandler(OnName_Click);
            this.lbRank  = canvas.GetUI("Txt_rank") as UELabel;
        }
        //刷新数据
        public void setData(HonorMilitaryRankEntity entity) {
            this.entity = entity;
            this.lbOrder.Text = entity.rank.ToString();
            this.lbName.Text = entity.roleName;
            this.lbRank.Text = entity.RANK.ToString();
            // An empty icon name hides the image box instead of requesting a file that cannot be
            // built.
            if (string.IsNullOrEmpty(entity.mIcon)) {
                this.img.Visible = false;
            } else {
                this.img.Visible = true;
                this.img.SetImage(this.GetImage("Icon/rankicon/", entity.mIcon), null);
            }
        }

        private void OnName_Click(CommonUI.Node.DisplayNode sender) {
            // parent may be null, in which case name clicks do nothing.
            if (this.parent != null) {
                this.parent.OnName_Click(entity.roleId, entity.roleName);
            }
        }

        

        /// <summary>
        /// Registers a loader for the name, then builds the full path: path "Icon/rankicon/" and
        /// name "a" give "&lt;editor root&gt;/Icon/rankicon/a.png".
        /// </summary>
        public CommonUI.Display.Image GetImage(string path, string name) {
            AbstractLoader loader = CommonUI.Editor.UIEditor.Instance.AddImage(name);
            string iconPath = CommonUI.Editor.UIEditor.Instance.GetRoot() + "/" + path + name + ".png";

            CommonUI.Display.Image img = loader.GetImage(iconPath);
            return img;
        }

        public override void Dispose() {
            entity = null;
            parent = null;
            lbOrder = null;
            img = null;
            lbName = null;
            lbRank = null;
            base.Dispose();
        }
    }



    //每日奖励
    public class RewardSingletion {
        private UELabel lbNum;
        private UELabel lbCount;
        private UEImageBox img;
        private UETextButton btnReward;
        private int index;
        private short needWinNum;

        /// <summary>
        /// Does not join the display tree; it only binds controls inside the shared canvas, so
        /// several reward slots can live in one canvas, told apart by index.
        /// </summary>
        public RewardSingletion(CommonUI.Node.DisplayNode root,int index) {
            UECanvas canvas = root as UECanvas;
            this.index = index;
            FindCompment(canvas);
        }

        private void FindCompment(UECanvas canvas) {
            // Control names carry the index as a suffix, so index 2 binds "Txt_shuzhi2",
            // "Tex_jindu2", "Img_yilingqu2" and "Btn_icon2".
            lbNum = canvas.GetUI("Txt_shuzhi" + index) as UELabel;
            lbCount = canvas.GetUI("Tex_jindu" + index) as UELabel;
            img = canvas.GetUI("Img_yilingqu"+ index) as UEImageBox;
            btnReward = canvas.GetUI("Btn_icon" + index) as UETextButton;
            btnReward.OnTouchClick = new DisplayNode.TouchClickEventHandler(OnView_Click);
        }

        /// <summary>
        /// winNum is clamped to the requirement, so need 5 and 7 wins show "5/5" and count as
        /// reached, while 3 wins show "3/5" with the button disabled and the claimed image hidden.
        /// </summary>
        public void setData(DailyRewardEntity entity,short winNum) {
            // Kept so a click can name this reward tier in the request.
            needWinNum = entity.needWinNumber;
            if (winNum >= entity.needWinNumber) {
                winNum = entity.needWinNumber;
            }
            this.lbNum.Text = entity.honorValue.ToString();
            this.lbCount.Text = winNum + "/" + entity.needWinNumber;

            if (winNum == entity.needWinNumber) {    //胜利场次达到要求
                if (entity.isReceive == 0) {            //未领取,显示领取按钮
                    img.Visible = false;
                    btnReward.Disable = false;
                    btnReward.Enable = true;
                } else {                                //已领取,不显示领取按钮
                    img.Visible = true;
                    btnReward.Disable = true;
                    btnReward.Enable = false;
                }

            } else {
                btnReward.Disable = true;
                img.Visible = false;
                btnReward.Enable = false;
            }
        }

        /// <summary>
        /// The required win count itself is sent as the key that identifies which daily reward to
        /// claim.
        /// </summary>
        private void OnView_Click(CommonUI.Node.DisplayNode sender) {
            GameSystem.GetInstance().GetHonorSystem().requestHonorGetReward(needWinNum);
        }

        /// <summary>
        /// The click handler is detached before the button reference is dropped.
        /// </summary>
        public void Dispose() {
            btnReward.OnTouchClick = null;
            lbNum = null;
            lbCount = null;
            img = null;
            btnReward = null; 
        }
    }
}

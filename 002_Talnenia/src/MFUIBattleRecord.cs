/*
 * Handles the end of a battle. MFUIBattleRecord is a popup listing per-player stats for two sides
 * of three slots each. BRD_PVE wraps a PVE result response, sums its coin rewards and tracks card
 * draws and their remaining counts. BSR_PVE runs the exchange: RequestResult sends the outcome,
 * HandleResult builds BRD_PVE and fills the win panel, RequestCard queues the chosen slot, and
 * HandleCard applies each reply to the oldest queued slot. InitUI must be called before any
 * response arrives, because the handlers use the panel reference. The protocol classes write
 * requests as int and byte fields and read card replies.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using Talnenia;
using Talnenia.Net;

/// <summary>
/// Popup that lists each player's level, kill/death, soldier, monster and building counts.
/// </summary>
public class MFUIBattleRecord : MaskScreenUI
{
    private UERoot mRoot;

    /// <summary>
    /// Slots 1 to 3 form the red list and slots 4 to 6 the blue list.
    /// </summary>
    List<UECanvas> mRedCvsList = new List<UECanvas>();
    List<UECanvas> mBlueCvsList = new List<UECanvas>();

    public MFUIBattleRecord()
    {
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanzhong/moba_chakan.gui.xml") as UERoot;
        AddChild(mRoot);
        // The root sits at the screen centre. Init then offsets the panel by half its size so that
        // the panel's centre lands on that point.
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        mRoot.TouchPassHere = true;
        Init();
    }


    public override void Init()
    {
        //居中
        UECanvas cvs = mRoot.GetUI("Cvs_pvpjiesuan") as UECanvas;
        cvs.X = -cvs.Width * 0.5f;
        cvs.Y = -cvs.Height * 0.5f;
        mRoot.GetUI("guanbi").OnTouchClick = OnClickClose;
        for (int i = 1; i <= 6; i++)
        {
            UECanvas playerCvs = mRoot.GetUI("CVS_wanjia" + i) as UECanvas;
            if (cvs != null)
            {
                if (i < 4)
                    mRedCvsList.Add(playerCvs);
                else
                    mBlueCvsList.Add(playerCvs);
            }
        }
    }

    /// <summary>
    /// Players with force 0 fill red slots and all others fill blue slots, in list order. Each list
    /// has three slots, so the input should hold at most three players per side.
    /// </summary>
    public void SetPlayerInfo(List<BattleAchieve.ZhanJiPlayer> playerInfo)
    {
        int redIndex = 0;
        int blueIndex = 0;
        for (int i = 0; i < playerInfo.Count; i++)
        {
            BattleAchieve.ZhanJiPlayer player = playerInfo[i];
            if (player.force == 0)
            {
                ShowPlayerInfo(mRedCvsList[redIndex], player);
                redIndex++;
            }
            else
            {
                ShowPlayerInfo(mBlueCvsList[blueIndex], player);
                blueIndex++;
            }
        }
    }

    private void ShowPlayerInfo(UECanvas cvs, BattleAchieve.ZhanJiPlayer player)
    {
        UELabel name = cvs.GetUI("Txt_name") as UELabel;
        name.Text = player.name;
        UELabel lv = cvs.GetUI("Txt_level") as UELabel;
        lv.Text = player.lv.ToString();
        UELabel jisha = cvs.GetUI("Txt_jisha") as UELabel;
        // Shown as kills over deaths, for example "5/2".
        jisha.Text = player.killPlayer + "/" + player.deadNum;
        UELabel xiaobing = cvs.GetUI("Txt_xiaobing") as UELabel;
        xiaobing.Text = player.killSoldier.ToString();
        UELabel yeguai = cvs.GetUI("Txt_yeguai") as UELabel;
        yeguai.Text = player.killMonster.ToString();
        UELabel jianzhu = cvs.GetUI("Txt_jianzhu") as UELabel;
        jianzhu.Text = player.destroyBuild.ToString();
        // The local player's row uses one highlight colour on all six labels.
        if (player.self)
        {
            name.SetTextColor(0xFDC844FF);
            lv.SetTextColor(0xFDC844FF);
            jisha.SetTextColor(0xFDC844FF);
            xiaobing.SetTextColor(0xFDC844FF);
            yeguai.SetTextColor(0xFDC844FF);
            jianzhu.SetTextColor(0xFDC844FF);
        }
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public override void Show()
    {
        isShow = true;
        Enable = true;
        Visible = true;
        // The popup grows from 0.1 to full scale over 0.4 s with an overshooting ease.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 1f;
        scale.ScaleY = 1f;
        scale.Duration = 0.4f;
        scale.TransitionsType = (int)CommonUI.Action.TransitionsType.easeOutBack;
        mRoot.AddAction(scale);
    }

    public override void Hide()
    {
        isShow = false;
        // The form's own scale is reset, while the root shrinks over 0.3 s. The form stays visible
        // until HideCallBack runs at the end of the animation.
        ScaleX = ScaleY = 1f;
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 0.1f;
        scale.ScaleY = 0.1f;
        scale.Duration = 0.3f;
        scale.TransitionsType = (int)CommonUI.Action.TransitionsType.easeInBack;
        scale.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(scale);
    }

    protected virtual void HideCallBack(IActionCompment sender)
    {
        Visible = false;
    }

    private void OnClickClose(DisplayNode sender)
    {
        Hide();
    }
}

/// <summary>
/// 战斗的奖励和抽卡数据
/// </summary>
public class BRD_PVE
{
    /// <summary>
    /// A card slot stays closed (IsOpen false) until a draw result or a surplus item fills it.
    /// </summary>
    public class CardItem
    {//抽卡的数据
        public bool IsOpen;
        public int ItemId;
        public int ItemNum;
        public CardItem(int id, int num)
        {
            IsOpen = false;
            ItemId = id;
            ItemNum = num;
        }
        public void InitData(BRS_PVE_Response_Card card)
        {
            IsOpen = true;
            ItemId = card.ItemId;
            ItemNum = card.ItemNum;
        }

        public void InitData(ItemInfo card)
        {
            IsOpen = true;
            ItemId = card.itemId;
            ItemNum = card.itemNum;
        }
    }

    private BattleCsvConfig mConfig;
    private BRS_PVE_Response_Result mData;
    private int mGold;

    public List<CardItem> Cards = new List<CardItem>();        // 奖励的卡片
    public bool IsSucess = true;
    /// <summary>
    /// 战斗奖励
    /// </summary>
    /// <param name="data"></param>
    public BRD_PVE(BRS_PVE_Response_Result data)
    {
        // Coin entries are summed and all other item IDs are ignored here. Example: coin entries
        // of 100 and 50 give mGold 150.
        mData = data;
        mConfig = new BattleCsvConfig(mData.BattleLevelType);		//战斗关卡信息

        // 解析奖励的游戏币
        foreach (BRS_PVE_Response_Result.ResultItem item in mData.Items)
        {
            if (item.Id == (int)ItemBase.CurrencyCode.COIN) //游戏币
            {
                mGold += item.Num;
            }
        }

        // 解析可抽卡片
        foreach (BRS_PVE_Response_Result.ResultItem item in mData.Cards)
        {
            // Each offered card starts closed, holding the ID and count from the response.
            Cards.Add(new CardItem(item.Id, item.Num));
        }
        mNextPrice = data.NextMoney;				//下个背包的价格

        // IsSucess is true only for ShengLi. IsCard is true when the response reports a positive
        // card count.
        IsSucess = mData.Result == BattleResultEnum.BattleResult.ShengLi;
        IsCard = mData.CardCount > 0;
    }
    private int mNextPrice;

    /// <summary>
    /// 更新数据
    /// </summary>
    public void UpdateData(int index, BRS_PVE_Response_Card card)
    {
        // Free draws are used before VIP draws. Example: free 1, VIP 2 becomes 0 and 2, then 0 and
        // 1. The count is reduced even when index is out of range and no card is updated.
        if (mData.CiShu_Mian > 0)
        {
            mData.CiShu_Mian--;
        }
        else if (mData.CiShu_VIP > 0)
        {
            mData.CiShu_VIP--;
        }
        mNextPrice = card.NextPrice;

        if (index < Cards.Count)
        {
            Cards[index].InitData(card);
        }
    }

    public void UpdateData(SurplusCardResponse card)
    {
        // Both remaining counts drop to zero. Closed cards are filled in order from the item list,
        // and extra items are ignored. Example: with five cards where 1 and 3 are open and three
        // items arrive, cards 0, 2 and 4 are filled.
        mData.CiShu_Mian = 0;
        mData.CiShu_VIP = 0;

        if (card.itemList.Count > 0)
        {
            int n = 0;
            foreach (CardItem temp in Cards)
            {
                if (!temp.IsOpen && n < card.itemList.Count)
                {
                    temp.InitData(card.itemList[n]);
                    n++;
                }
            }
        }
    }

    /// <summary>
    /// 关卡星级
    /// </summary>
    public int StarCount
    {
        get { return mData.Star; }
    }
    /// <summary>
    /// 总评价
    /// </summary>
    public int Score_Count
    {
        // The sum of the time, HP and combo scores.
        get { return mData.Time_Score + mData.HP_Score + mData.Lian_Score; }
    }

    /// <summary>
    /// 通关时间
    /// </summary>
    public int Time
    {
        get { return mData.Time; }
    }

    /// <summary>
    /// 剩余的HP
    /// </summary>
    public int HP
    {
        get { return mData.HP; }
    }
    /// <summary>
    /// 奖励的EXP
    /// </summary>
    public int Exp
    {
        get { return mData.Exp; }
    }

    /// <summary>
    /// 奖励的金币
    /// </summary>
    public int Gold
    {
        get { return mGold; }
    }

    /// <summary>
    /// 剩余的免费抽卡次数
    /// </summary>
    public string CiShu_Mian
    {
        // The count is shown with a trailing "+", for example "2+".
        get { return mData.CiShu_Mian + "+"; }
    }
    /// <summary>
    /// 剩余的付费抽卡次数
    /// </summary>
    public string CiShu_Vip
    {
        get { return mData.CiShu_VIP + string.Empty; }
    }
    /// <summary>
    /// 下次抽卡的价格
    /// </summary>
    public string NextPrice
    {
        // A price of zero or less is shown as an empty string.
        get { return mNextPrice > 0 ? mNextPrice + string.Empty : string.Empty; }
    }

    /// <summary>
    /// 是否还可以抽卡
    /// </summary>
    public bool IsHaveCard
    {
        // True while any free or VIP draw remains.
        get { return ((mData.CiShu_Mian + mData.CiShu_VIP > 0) ? true : false); }
    }

    public bool IsCard = true;
}

public class BattleResultEnum
{
    /// <summary>
    /// Result values are sent as a byte, so their order sets the value sent.
    /// </summary>
    public enum BattleResult
    {
        ShengLi,
        ShiBai,
        PingJu,
    }
    public enum BattleResultType
    {
        PVE,
    }
}

public class BSR_PVE
{
    private MFUIBR_PVE_WIN mUI;
    private BRD_PVE mData;
    /// <summary>
    /// Slot indexes clicked but not yet answered, oldest first. Replies carry no slot, so they are
    /// matched to slots by order.
    /// </summary>
    public List<int> mIndex = new List<int>();        // 翻开的卡片

    public BSR_PVE()
    {
    }

    public void InitUI(MFUIBR_PVE_WIN ui)
    {
        mUI = ui;
    }

    public void RequestResult(int linear, bool win, int hp, int lian, int time = 0)
    {
        // Pending card slots from a previous battle are dropped.
        mIndex.Clear();
        BattleResultEnum.BattleResult result = win ? BattleResultEnum.BattleResult.ShengLi : BattleResultEnum.BattleResult.ShiBai;
        // With type 1, toBytes writes Time and Hp after the result.
        NetModule.SendProtocol(new BRS_PVE_Request_Result()
                {
                    packageLinear = linear,
                    type = 1,
                    Result = result,
                    Time = time,
                    Hp = hp,
                    LianJi = lian
                });
    }

    public void HandleResult(BRS_PVE_Response_Result result)
    {
        // Only level types 1 and 2 are handled; other responses leave mData and the panel
        // untouched.
        if (result.BattleLevelType == 1 || result.BattleLevelType == 2)
        {
            mData = new BRD_PVE(result);
            // The panel is opened before InitData is called, and mUI must already be set through
            // InitUI.
            MFUIMgr.OpenUIPanel((uint)EMFUIPanel.MFUIBR_PVE_WIN);
            mUI.InitData(mData);
        }
    }

    public void RequestCard(int index)
    {
        mIndex.Add(index);
        BRS_PVE_Request_Card request = new BRS_PVE_Request_Card();
        NetModule.SendProtocol(request);
    }

    public void HandleCard(BRS_PVE_Response_Card card)
    {
        if (card.Success)
        {
            // A reply with ItemId 0, or one that arrives with nothing queued, changes nothing and
            // leaves the queue as it was.
            if (card.ItemId != 0 && mIndex.Count > 0)
            {
                mData.UpdateData(mIndex[0], card);
                mIndex.RemoveAt(0);
                mUI.InitCard(mData);
            }
        }
        else
        {
            // On failure the server message is shown and the queued slot is kept.
            HerosPrompt.Prompt(card.msgData);
        }
    }

    public void HandleAllCard(SurplusCardResponse card)
    {
        if (card.Success)
        {
            mData.UpdateData(card);
            mUI.InitCard(mData);
        }
    }
}

/// <summary>
/// Draw-card request with an empty body.
/// </summary>
public class BRS_PVE_Request_Card : Protocol
{		//请求抽卡
    public override ushort MessageId()
    {
        return 9492;
    }
    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();

        return stream.toBytes();
    }
    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}

public class BRS_PVE_Request_Result : Protocol
{		//胜利失败的请求结果
    public int packageLinear;
    /// <summary>
    /// PVE  势力战  兽潮  阵营
    /// </summary>
    public int type;
    public BattleResultEnum.BattleResult Result;
    /// <summary>
    /// 通关时间
    /// </summary>
    public int Time;
    /// <summary>
    /// 剩余血量
    /// </summary>
    public int Hp;
    /// <summary>
    /// 最大连击数
    /// </summary>
    public int LianJi;

    //以下是兽潮数据,和PVE的不一样,记住
    public int[] id;
    public int[] num;

    public override ushort MessageId()
    {
        return 9478;
    }
    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        // Layout: the packageLinear int, the result byte, the fields for the given type, then a
        // validation int.
        stream.writeInt(packageLinear);
        stream.writeByte((byte)Result);

        if (type == 1)  //pve
        {
            stream.writeInt(Time);
            stream.writeInt(Hp);
        }
        else if (type == 3)
        {
            // The pair count is written as one byte. num must be at least as long as id.
            byte length = (byte)id.Length;
            stream.writeByte(length);
            for (byte i = 0; i < length; i++)
            {
                stream.writeInt(id[i]);
                stream.writeInt(num[i]);
            }
        }

        // The validation value covers every byte written so far, together with packageLinear, and
        // is appended last.
        int value = CheckUtility.GetDataValidation(stream.toBytes(), packageLinear);
        stream.writeInt(value);
        return stream.toBytes();
    }
    public override int parseBytes(byte[] bytes, int begin)
    {
        return 0;
    }
}

public class BRS_PVE_Response_Card : Protocol
{
    public int ItemId;
    public int ItemNum;
    public int NextPrice;        // 下次抽卡的价格
    public Message msgData = new Message();

    public override ushort MessageId()
    {
        return 9493;
    }
    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();
        return stream.toBytes();
    }
    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null) return 0;
        FieldStream stream = new FieldStream(bytes, 0);
        // Opt 0 reads item ID, count and next price in that order. Opt 1 reads a message. The
        // return value is the stream position after reading.
        if (Opt() == 0)
        {
            ItemId = stream.readInt();
            ItemNum = stream.readInt();
            NextPrice = stream.readInt();
        }
        else if (Opt() == 1)
        {
            msgData.parserBytes(stream);
        }
        return stream.currentPos();
    }
}
/// <summary>
/// Reads item ID then count, and writes nothing when serialized.
/// </summary>
public class ItemInfo : Parserable
{
    public int itemId;
    public int itemNum;

    public override void parserBytes(FieldStream stream)
    {
        itemId = stream.readInt();
        itemNum = stream.readInt();
    }

    public override void toBytes(FieldStream stream)
    {
    }
}

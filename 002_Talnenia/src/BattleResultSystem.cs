/*
 * Decodes the server's battle-result reply and routes battle-result requests and replies between
 * the network layer and mBSR_PVE. BRS_PVE_Response_Result branches on Opt(). On 0 it reads the
 * result, the level type and a body that depends on the level type, using the Parserable helpers
 * MurlocsInfo, EudemosAdyssInfo and FlipCards. On 1 it reads a Message and prompts it through
 * HerosPrompt. BattleResultSystem builds requests, sends them with NetModule and sometimes shows a
 * loading indicator; HandleOnRecvData hides the indicator when a known reply id arrives. Init must
 * run before InitUI or any PVE call, because those calls use the mBSR_PVE it creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Talnenia.Net;
using CommonUI.UI;
using TALMERA;


    /// <summary>
    /// Entry in a level-type-5 result body, read as id, deathNum and then an embedded ItemInfo.
    /// There are no tags or length prefixes, so the read order must match the stream exactly.
    /// </summary>
    public class MurlocsInfo:Parserable
    {
        public int id;
        public int deathNum;
        /// <summary>
        /// Allocated up front so that parserBytes can fill it in place.
        /// </summary>
        public ItemInfo item = new ItemInfo();
        public MurlocsInfo(){}
        public override void parserBytes(FieldStream stream)
        {
            id = stream.readInt();
            deathNum = stream.readInt();
            item.parserBytes(stream);
        }

        public override void toBytes(FieldStream stream)
        {
            return;
        }
    }
    /// <summary>
    /// Entry in a level-type-10 result body: an int levelId, a byte star, then a one-byte count
    /// followed by that many ItemInfo records.
    /// </summary>
    public class EudemosAdyssInfo:Parserable
    {
        public int levelId;
        public byte star;
        public List<ItemInfo> itemList = new List<ItemInfo>();
        public EudemosAdyssInfo()
        {
        }

        public override void parserBytes(FieldStream stream)
        {
            levelId = stream.readInt();
            star = stream.readByte();
            // The count is a byte, so the list holds at most 255 items, and a count of zero leaves
            // it empty. Items are appended, so parsing the same instance twice would accumulate
            // entries.
            byte num = stream.readByte();
            for (int i = 0;i < num;i++)
            {
                ItemInfo item = new ItemInfo();
                item.parserBytes(stream);
                itemList.Add(item);
            }
        }

        public override void toBytes(FieldStream stream)
        {
            
        }
    }

    /// <summary>
    /// Card-flip data in a level-type-4 result. Unlike EudemosAdyssInfo, the item list comes first
    /// (a count byte and that many ItemInfo records), followed by the int firstPrice and two byte
    /// counters.
    /// </summary>
    public class FlipCards:Parserable
    {
        public int firstPrice;
        public byte freeFilpNum;
        public byte vipFilpNum;
        public List<ItemInfo> itemList = new List<ItemInfo>();
        public FlipCards()
        {
        }

        public override void parserBytes(FieldStream stream)
        {
            byte count = stream.readByte();
            for (int i = 0; i < count; i++)
            {
                ItemInfo info = new ItemInfo();
                info.parserBytes(stream);
                itemList.Add(info);
            }
            firstPrice = stream.readInt();
            freeFilpNum = stream.readByte();
            vipFilpNum = stream.readByte();
        }

        public override void toBytes(FieldStream stream)
        {
        }

    }
    public class BRS_PVE_Response_Result : Protocol
    {
        /// <summary>
        /// Assigned only when the wire byte matches a defined enum value; otherwise Result keeps
        /// its earlier value.
        /// </summary>
        public BattleResultEnum.BattleResult Result;
        /// <summary>
        /// Id/count pair that parseBytes reads as two consecutive ints.
        /// </summary>
        public class ResultItem
        {
            public int Id;
            public int Num;

            public ResultItem(int i, int n)
            {
                Id = i;
                Num = n;
            }
        }
        public byte BattleLevelType;
        public int Exp;
        public byte ItemCount;
        public List<ResultItem> Items = new List<ResultItem>();

        /// <summary>
        /// Set to the byte count that precedes the Cards records.
        /// </summary>
        public byte CardCount;
        public List<ResultItem> Cards = new List<ResultItem>();

        public byte CiShu_Mian;
        public byte CiShu_VIP;
        public int NextMoney;

        public int Time;
        public int Time_Score;
        public int HP;
        public int HP_Score;
        public int Lian;
        public int Lian_Score;
        public byte Star;

        /// <summary>
        /// Filled only when Opt() returns 1.
        /// </summary>
        public Message msgData = new Message();

        public FlipCards cardInfo = new FlipCards();
        public int waveNum;

        public List<MurlocsInfo> murlocsInfoList = new List<MurlocsInfo>();
        public List<ItemInfo> itemInfoList = new List<ItemInfo>();

        public List<EudemosAdyssInfo> eudemoAdyList = new List<EudemosAdyssInfo>();

        public List<ItemInfo> difficultyList = new List<ItemInfo>();
        public List<ItemInfo> rewardList = new List<ItemInfo>();

        public BRS_PVE_Response_Result()
        {
        }

        /// <summary>
        /// HandleOnRecvData matches this id to send the reply to mBSR_PVE.HandleResult.
        /// </summary>
        public override ushort MessageId()
        {
            return 9479;
        }

        /// <summary>
        /// Nothing is written: this reply is only decoded on the client.
        /// </summary>
        override public byte[] toBytes() {
            FieldStream fs = new FieldStream();
            return fs.toBytes();
        }
        /// <summary>
        /// Returns the number of bytes consumed (fs.currentPos()), or 0 for null input. The fields
        /// carry no tags, so every read must stay in this exact order to keep later reads aligned.
        /// </summary>
        override public int parseBytes(byte[] bytes, int begin) {
            if(bytes == null)
            {
                return 0;
            }
            FieldStream fs = new FieldStream(bytes);
            if(Opt() == 0)
            {
                // The byte is always read, even when it is not a valid enum value, so that the
                // next read stays aligned.
                byte rt= fs.readByte();
                if (System.Enum.IsDefined(typeof(BattleResultEnum.BattleResult), (int)rt))
                {
                    Result = (BattleResultEnum.BattleResult)rt;
                }
                BattleLevelType = fs.readByte();

                // Level types 1 and 2 share this block. They have no case in the switch below, so
                // nothing further is read for them.
                if(BattleLevelType == 1 || BattleLevelType == 2)
                {
                    Exp = fs.readInt();

                    // This item count is a short, while the other counts are bytes. A zero or
                    // negative count adds no items.
                    short count = fs.readShort();
                    for(short i =0;i<count;i++)
                    {
                        // C# evaluates arguments left to right, so the first int becomes Id and
                        // the second becomes Num.
                        Items.Add(new ResultItem(fs.readInt(), fs.readInt()));

                    }

                    CardCount = fs.readByte();
                    for (byte i = 0; i < CardCount; i++)
                    {
                        Cards.Add(new ResultItem(fs.readInt(), fs.readInt()));

                    }

                    // This block is present only for a ShengLi result. It adds 31 bytes: NextMoney
                    // (4) + two bytes (2) + six ints (24) + Star (1).
                    if (Result == BattleResultEnum.BattleResult.ShengLi)
                    {
                        NextMoney = fs.readInt();
                        CiShu_Mian = fs.readByte();
                        CiShu_VIP = fs.readByte();

                        Time = fs.readInt();
                        Time_Score = fs.readInt();
                        HP = fs.readInt();
                        HP_Score = fs.readInt();
                        Lian = fs.readInt();
                        Lian_Score = fs.readInt();
                        Star = fs.readByte();
                    }
                }

                switch(BattleLevelType)
                {
                    // Types 3 and 7 carry nothing beyond the header bytes already read.
                    case 3:
                        break;
                    // Type 4: a wave count followed by the FlipCards layout.
                    case 4:
                        waveNum = fs.readInt();
                        cardInfo.parserBytes(fs);
                        break;
                    // Type 5: a byte-counted MurlocsInfo list, then a byte-counted ItemInfo list.
                    case 5:
                        {
                            byte murlocCount = fs.readByte();
                            for (int i = 0; i < murlocCount; i++)
                            {
                                MurlocsInfo info = new MurlocsInfo();
                                info.parserBytes(fs);
                                murlocsInfoList.Add(info);
                            }
                            byte itemCount = fs.readByte();
                            for (int i = 0; i < itemCount; i++)
                            {
                                ItemInfo info = new ItemInfo();
                                info.parserBytes(fs);
                                itemInfoList.Add(info);
                            }
                        }
                        break;
                    // Type 10: three byte-counted lists, in the order EudemosAdyssInfo, difficulty
                    // items, reward items.
                    case 10:
                        byte eudemAdyCout = fs.readByte();
                        for (int i = 0; i < eudemAdyCout; i++)
                        {
                            EudemosAdyssInfo info = new EudemosAdyssInfo();
                            info.parserBytes(fs);
                            eudemoAdyList.Add(info);
                        }
                        byte difficultyCout = fs.readByte();
                        for (int i = 0; i < difficultyCout; i++)
                        {
                            ItemInfo info = new ItemInfo();
                            info.parserBytes(fs);
                            difficultyList.Add(info);
                        }
                        byte rewardCout = fs.readByte();
                        for (int i = 0; i < rewardCout; i++)
                        {
                            ItemInfo info = new ItemInfo();
                            info.parserBytes(fs);
                            rewardList.Add(info);
                        }
                        break;
                    case 7:
                        break;
                }
            }
            else if(Opt() == 1)
            {
                // On this branch only the message is read, and it is shown to the player at once.
                msgData.parserBytes(fs);

                HerosPrompt.Prompt(msgData);

            }
            return fs.currentPos();
        }
    }
    /// <summary>
    /// Game system with id 666 that issues battle-result and card requests and dispatches their
    /// replies.
    /// </summary>
    public class BattleResultSystem : GameSystemBase
    {
        /// <summary>
        /// Created in Init. Every PVE forwarding method dereferences it.
        /// </summary>
        private BSR_PVE mBSR_PVE;
        public BattleResultSystem()
        {
        }
        public override void Init()
        {
            mBSR_PVE = new BSR_PVE();
        }

        /// <summary>
        /// Only the PVE type is handled; other types do nothing. The as-cast yields null if ui is
        /// not an MFUIBR_PVE_WIN.
        /// </summary>
        public void InitUI(MFUIBattleResultPanel ui)
        {
            BattleResultEnum.BattleResultType type = ui.SelectType;
            switch (type)
            {
                case BattleResultEnum.BattleResultType.PVE:
                    mBSR_PVE.InitUI(ui as MFUIBR_PVE_WIN);
                    break;
            }
        }
        protected override void Update()
        {
        }

        override protected void Dispose() {
            base.Dispose();
        }
        public override uint GetSysID(){
            return 666u;
        }

        /// <summary>
        /// Forwards to mBSR_PVE, then shows a loading indicator with Chaoshi as its callback. A
        /// 9479 reply hides the indicator again.
        /// </summary>
        public void RequestPVEResult(int linear,bool win,int hp,int lian,int time = 0)
        {
            mBSR_PVE.RequestResult(linear,win,hp,lian,time);
            MFUIAlertManager.ShowLoadings(true, false, 10, new MFUILoadingTimesUp(Chaoshi));
        }
        /// <summary>
        /// Sends only linear and the result. It leaves type unset, unlike the RequestResult
        /// overloads, and shows no loading indicator.
        /// </summary>
        public void RequestHuanResult(int linear, bool win)
        {
            BattleResultEnum.BattleResult result = win ? BattleResultEnum.BattleResult.ShengLi : BattleResultEnum.BattleResult.ShiBai;
            BRS_PVE_Request_Result request = new BRS_PVE_Request_Result();
            request.packageLinear = linear;
            request.Result = result;
            NetModule.SendProtocol(request);
        }
        /// <summary>
        /// Prompts message 60317026 with OnBtnConfirm attached to its confirm button.
        /// </summary>
        private void Chaoshi()
        {
            Message msg = new Message();
            msg.id = 60317026;
            HerosPrompt.Prompt(msg, new MFAlertEventHandler(OnBtnConfirm), null, false);
        }
        /// <summary>
        /// Confirming the prompt logs the player out of the game.
        /// </summary>
        private void OnBtnConfirm(CommonUI.Node.DisplayNode sender)
        {
            GameLogic.Instance.LogoutGame();
        }


        /// <summary>
        /// Request variant with type 2: only linear and the result are sent.
        /// </summary>
        public void RequestResult(int linear, bool win)
        {
            BattleResultEnum.BattleResult result = win ? BattleResultEnum.BattleResult.ShengLi : BattleResultEnum.BattleResult.ShiBai;
            BRS_PVE_Request_Result request = new BRS_PVE_Request_Result();
            request.packageLinear = linear;
            request.type = 2;
            request.Result = result;
            NetModule.SendProtocol(request);
        }

        /// <summary>
        /// Request variant with type 3. The id and num arrays are paired by index and stored by
        /// reference, not copied.
        /// </summary>
        public void RequestResult(int linear, bool win,int[] id,int[] num)
        {
            BattleResultEnum.BattleResult result = win ? BattleResultEnum.BattleResult.ShengLi : BattleResultEnum.BattleResult.ShiBai;
            BRS_PVE_Request_Result request = new BRS_PVE_Request_Result();
            request.packageLinear = linear;
            request.type = 3;
            request.Result = result;
            request.id = id;
            request.num = num;
            NetModule.SendProtocol(request);

        }
        /// <summary>
        /// This loading indicator has no callback. A 9493 reply hides it.
        /// </summary>
        public void RequestPVECard(int index)
        {
            mBSR_PVE.RequestCard(index);
            MFUIAlertManager.ShowLoadings(true, false, 10);
        }

        /// <summary>
        /// Sends a card request with no fields set and shows a loading indicator.
        /// </summary>
        public void RequestFlipCard()
        {
            BRS_PVE_Request_Card request = new BRS_PVE_Request_Card();
            NetModule.SendProtocol(request);
            MFUIAlertManager.ShowLoadings(true, false, 10);
        }

        /// <summary>
        /// Decides whether the next 9497 reply goes to HandleAllCard. It is cleared after one such
        /// reply.
        /// </summary>
        private bool IsDevil;
        /// <summary>
        /// Shows no loading indicator itself, but the 9497 handler hides one anyway.
        /// </summary>
        public void RequestSurplusCard(bool devil = false)
        {
            IsDevil = devil;
            SurplusCardRequest request = new SurplusCardRequest();
            NetModule.SendProtocol(request);
        }


        /// <summary>
        /// Dispatches on MessageId. Every handled id hides the loading indicator after handling.
        /// </summary>
        protected override void HandleOnRecvData(Protocol protocol)
        {
            switch (protocol.MessageId())
            {
                case 9479:
                    {
                        mBSR_PVE.HandleResult(protocol as BRS_PVE_Response_Result);
                        MFUIAlertManager.ShowLoadings(false);
                    }
                    break;
                case 9493:
                    {
                        mBSR_PVE.HandleCard(protocol as BRS_PVE_Response_Card);
                        MFUIAlertManager.ShowLoadings(false);
                    }
                    break;
                case 9497:
                    {
                        // When IsDevil is false, the 9497 reply is dropped, but the loading
                        // indicator is still hidden.
                        if(IsDevil)
                        {
                             mBSR_PVE.HandleAllCard(protocol as SurplusCardResponse);
                            IsDevil = false;
                        }

                        MFUIAlertManager.ShowLoadings(false);
                    }
                    break;


            }
        }

        override protected void HandleOnConnect()
        {
            base.HandleOnConnect();
        }

        override protected void HandleOnDisconnect()
        {
            base.HandleOnDisconnect();

        }
    }

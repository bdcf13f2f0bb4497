namespace Talnenia.Net
{
    // Option codes (header.option) and payload codes that the messages and systems name. Values
    // the code shows are kept; the others follow the client's rule that 0 is the normal answer and
    // 1 an error carrying a Message.

    /// <summary>
    /// Result codes in header.option of the legacy instance answers.
    /// </summary>
    public enum ProtocolMessageOpt
    {
        MSG_RESPONSE = 0,
        MSG_ERROR = 1,
        MSG_DIRTY_RESPONSE = 2,
        MSG_ERROR_FORMAT_PARAM = 3,
        MSG_DIRTY_FORMAT_PARAM_RESPONSE = 4,
    }

    /// <summary>
    /// Chat answers: SSend carries the chat line, SMessage a Message.
    /// </summary>
    public enum OptType
    {
        SSend = 0,
        SMessage = 1,
    }

    /// <summary>
    /// Opt() of the map answers.
    /// </summary>
    public enum DataOperation
    {
        /// <summary>The answer carries its data; any other option carries a Message.</summary>
        Int_ResultMsg = 0,
    }

    /// <summary>
    /// Opt() of the mount answers.
    /// </summary>
    public enum MessageErrorCode
    {
        MOUNT_LIST_OPT_GET = 0,
        MOUNT_LIST_RET_UNKNOWN1 = 1,
        MOUNT_RIDE_OPT_GET = 0,
        MOUNT_RIDE_RET_UNKNOWN1 = 1,
        MOUNT_UPGRADE_OPT_GET = 0,
        MOUNT_UPGRADE_RET_UNKNOWN1 = 1,
        MOUNT_ADVANCED_OPT_GET = 0,
        MOUNT_ADVANCED_RET_UNKNOWN1 = 1,
        MOUNT_BREAK_OPT_GET = 0,
        MOUNT_BREAK_RET_UNKNOWN1 = 1,
    }

    /// <summary>
    /// Chat line content: voice (0) or text (1).
    /// </summary>
    public enum chatTextType : byte
    {
        isVoice = 0,
        isText = 1,
    }

    /// <summary>
    /// Chat channel byte on the wire. CHANNEL_BATTLE is the combined channel; it is not 0, which
    /// ChatSystem.CurrentFilterChannel's setter passes on to no callback.
    /// </summary>
    public enum ChannelType : byte
    {
        CHANNEL_BATTLE = 6,
        CHANNEL_WORLD = 1,
        CHANNEL_GUILD = 2,
        CHANNEL_TEAM = 3,
        CHANNEL_PERSONAL = 4,
        CHANNEL_SYSTEMANNOUNCEMENT = 5,
    }

    /// <summary>
    /// The chat panel's channel tabs, as the channel bytes they send on.
    /// </summary>
    public static class CHANNEL_CHANNEL_ID
    {
        public const byte CHANNEL_CHANNEL_ID_COMPREHENSIVE = (byte)ChannelType.CHANNEL_BATTLE;
        public const byte CHANNEL_CHANNEL_ID_WORLD = (byte)ChannelType.CHANNEL_WORLD;
        public const byte CHANNEL_CHANNEL_ID_GUILD = (byte)ChannelType.CHANNEL_GUILD;
        public const byte CHANNEL_CHANNEL_ID_TEAM = (byte)ChannelType.CHANNEL_TEAM;
        public const byte CHANNEL_CHANNEL_ID_PRIVATE = (byte)ChannelType.CHANNEL_PERSONAL;
    }

    /// <summary>
    /// The three friend lists; each has its own FRIEND_INFO layout.
    /// </summary>
    public enum FRIEND_TYPE
    {
        kFriend = 0,
        kRecommend = 1,
        kBlackList = 2,
    }

    /// <summary>
    /// Friend message kinds, written as a byte by ManageFriendMessageRequest.
    /// </summary>
    public enum kMessageType
    {
        kHelpFriend = 1,
        kAcceptGift = 2,
        kAcceptFriend = 3,
        kRejetFriend = 4,
    }

    /// <summary>
    /// Fashion purchase, SetOpt of FashionBuyRequest: wear the outfit or put it in the bag.
    /// </summary>
    public enum FASHION_BUY_OPT : byte
    {
        eEQUIP = 0,
        eINVENTORY = 1,
    }

    /// <summary>
    /// Where an expired outfit was.
    /// </summary>
    public enum FASION_EXPIRE_NOTIFY_SRC : byte
    {
        eEQUIP = 0,
        eINV = 1,
    }

    /// <summary>
    /// Equipment places (weapon 1, body gear 2) and outfit places (weapon 1, head 2, body 3,
    /// wings 4), as the avatar code reads them.
    /// </summary>
    public enum EnumEquipPlace : byte
    {
        EQUIP_RHAND = 1,
        EQUIP_LHAND = 2,
        EQUIP_HEAD = 2,
        EQUIP_BODY = 3,
        EQUIP_WING_FASH = 4,
    }

    /// <summary>
    /// Level types in a battle result (BRS_PVE_Response_Result.BattleLevelType).
    /// </summary>
    public enum BattleLevelType
    {
        eMurlocsLevelType = 5,
        eLadderFixed = 7,
        eEuDemonstAdys = 10,
    }

    /// <summary>
    /// Level types compared with the battle result's byte directly.
    /// </summary>
    public static class eBattleLevelType
    {
        public const byte eGraceG = 3;
        public const byte eDefence = 4;
    }

    /// <summary>
    /// Level types of the level table that the PVP prompt treats apart.
    /// </summary>
    public enum PBLEVELTYPE
    {
        PBLEVELTYPE_MARRIAGE = 3,
        PBLEVELTYPE_LEAGUE = 11,
    }

    /// <summary>
    /// Results of the legacy instance (FB) requests.
    /// </summary>
    public enum EMFBOpt : byte
    {
        EF_SUCCEED = 0,
        EF_ERROR = 1,
        EF_REACHMAX = 2,
        EF_TIMESNOENOUGH = 3,
        EF_LIMITITEM = 4,
        EF_LIMITMONEY = 5,
        EF_REPEAT = 6,
    }

    /// <summary>
    /// Legacy instance (FB) kinds.
    /// </summary>
    public enum EMFBType : byte
    {
        EFT_VIP = 1,
    }

    /// <summary>
    /// State of a legacy instance (FB) star award.
    /// </summary>
    public enum EMFBStarState : byte
    {
        EFS_RECEIVE = 1,
    }

    /// <summary>
    /// Kind of an NPC menu entry.
    /// </summary>
    public enum NPC_MENU_TYPE : byte
    {
        NONE = 0,
    }

    /// <summary>
    /// How a server prompt (Message) is shown; the prompt table's display type.
    /// </summary>
    public enum PromptType
    {
        UnKnown = 0,
        Tips = 1,
        PriorityTips = 2,
        AlertOk = 3,
        AlertCancelOk = 4,
        AlertOkNoMorePrompt = 5,
        AlertCancelOkNoMorePrompt = 6,
        AlertCancelOkDelay30SecClose = 7,
        AlertCancelOkDelay1MinClose = 8,
        AlertCancelOkDiamondDesc = 9,
        AlertCancelCharge = 10,
        AlertGuildDonate = 11,
        GetNewStuff = 12,
        Chat = 13,
    }

    /// <summary>
    /// Where a soul stone in a spirit message is: in a bag slot (short index) or fitted in a
    /// groove (int groove id).
    /// </summary>
    public enum SpiritData_Type
    {
        SpiritBag = 0,
        SpiritEquip = 1,
    }
}

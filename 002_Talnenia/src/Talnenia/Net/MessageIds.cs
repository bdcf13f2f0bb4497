namespace Talnenia.Net
{
    // The message-id table of the client. The message classes return most ids as literals; the
    // holders below give the ids that the classes and the systems name. Ids marked "picked" are not
    // given by the code: they were chosen once, here, in a free slot of their module's range
    // (module = high byte, response = request + 1). Assets/Resources/Data/protocol pairs the
    // requests with their responses, and the server stand-in reads both.

    /// <summary>
    /// Ids used as constants (bare in switch labels).
    /// </summary>
    public static class GameProtocol
    {
        public const ushort BUY_LEVEL_NUM_RESPONSE = 8471;
        public const ushort MURLOCS_INFO_RESPONSE = 8529;
        public const ushort MURLOCS_ENTER_RESPONSE = 8531;
        public const ushort LADDER_INFO_RESPONSE = 8561;
        public const ushort LADDER_ENTER_RESPONSE = 8563;
        public const ushort LADDER_RESULT_RESPONSE = 8565;
        public const ushort LADDER_FIXED_ENTER_RESPONSE = 8567;
        public const ushort BATTLE_RESULT_RESPONSE = 9479;
        public const ushort EUDEMONSABYSS_RESPONSE = 12291;
        public const ushort EUDEMONSABYSS_ENTER_RESPONSE = 12293;
        public const ushort ACTIVITY_LIST_RESPONSE = 13825;

        // Divination, module 0x38 (picked).
        public const ushort DIVINE_INFO_REQUEST = 0x3800;
        public const ushort DIVINE_INFO_RESPONSE = 0x3801;
        public const ushort DIVINE_REQUEST = 0x3802;
        public const ushort DIVINE_RESPONSE = 0x3803;
        public const ushort DIVINE_HELP_INFO_REQUEST = 0x3804;
        public const ushort DIVINE_HELP_INFO_RESPONSE = 0x3805;
        public const ushort DIVINE_HELP_ONE_KEY_REQUEST = 0x3806;
        public const ushort DIVINE_HELP_ONE_KEY_RESPONSE = 0x3807;
        public const ushort DIVINE_CD_NOTIFY = 0x3809;
    }

    /// <summary>
    /// Ids cast to ushort by the systems and the message classes; also switched on as this enum
    /// (auction house). The character ids carry their value in their names.
    /// </summary>
    public enum MessageID : ushort
    {
        CHARACTER_INIT_INFO_NOTIFY_4353 = 4353,
        CHARACTER_ABILITY_NOTIFY_4355 = 4355,
        CHARACTER_LEVELUP_NOTIFY_4357 = 4357,
        CHARACTER_EXP_NOTIFY_4359 = 4359,
        CHARACTER_MONEY_NOTIFY_4361 = 4361,
        CHARACTER_VIT_NOTIFY_4369 = 4369,
        CHARACTER_INFOR_RESPONSE_4371 = 4371,
        OPTION_UPDATE_RESP = 4373,
        SMSG_VIP_LV_UPDATE_RESPONSE = 4393,
        CHARACTER_TITLELIST_RESPONSE_4403 = 4403,
        EQUIP_TITLE_RESPONSE_4405 = 4405,
        GETNEWTITLE_RESPONSE_4417 = 4417,
        /// <summary>The level-up notify (CharacterLevelUpNotify); the gem system opens holes on it.</summary>
        SMSG_LEVEL_UP_RESPONSE = CHARACTER_LEVELUP_NOTIFY_4357,
        SMSG_UNLOCK_INVENTORY_SLOT_RESPONSE = 4889,
        RECEIVEITEMPROMPT_RESPONSE_4945 = 4945,

        // Gems, module 0x13 (picked).
        CMSG_GEM_INFO_REQUEST = 0x1366,
        SMSG_GEM_INFO_RESPONSE = 0x1367,
        CMSG_GEM_VIEW_REQUEST = 0x1368,
        SMSG_GEM_VIEW_RESPONSE = 0x1369,
        CMSG_GEM_MOSAIC_REQUEST = 0x1370,
        SMSG_GEM_MOSAIC_RESPONSE = 0x1371,
        CMSG_GEM_UNLOAD_REQUEST = 0x1372,
        SMSG_GEM_UNLOAD_RESPONSE = 0x1373,
        CMSG_GEM_SYNTHESIS_REQUEST = 0x1374,
        SMSG_GEM_SYNTHESIS_RESPONSE = 0x1375,

        MID_MALL_DATA_RESPONSE = 5905,
        MID_MALL_BUY_RESPONSE = 5907,
        MID_BATCH_BUY_RESPONSE = 5909,
        MID_MALL_ITEM_UPDATE_NOTIFY = 5910,

        SMSG_VIP_RECHARGE_INFO_RESPONSE = 6401,
        SMSG_RECHARGE_SUCCESS_RESPONSE = 6405,
        // Recharge rewards, module 0x19 (picked).
        CS_RECHARGE_AWARD_REQUEST = 0x1910,
        SC_RECHARGE_AWARD_RESPONSE = 0x1911,
        CS_RECEIVE_RECHARGE_AWARD_REQUEST = 0x1912,
        SC_RECEIVE_RECHARGE_AWARD_RESPONSE = 0x1913,

        AuctionHouseViewResponse = 14083,
        AuctionHouseShowBiddingResponse = 14085,
        AuctionHouseShowAuctionResponse = 14087,
        AuctionHouseAuctionResponse = 14089,
        AuctionHouseBiddingResponse = 14097,
        AuctionHouseCancelAuctionResponse = 14099,
    }

    /// <summary>
    /// Map, strengthen and payment ids, used as constants (bare in switch labels and returns).
    /// </summary>
    public static class ProtocolID
    {
        // Map, module 0x12 (picked, but for MAP_PLAYER_SYNC_RESPONSE: RegionEntity queues 4611 as
        // the sync message).
        public const ushort ENTER_MAP_REQUEST = 0x1200;
        public const ushort ENTER_MAP_RESPONSE = 0x1201;
        public const ushort MAP_PLAYER_SYNC_REQUEST = 0x1202;
        public const ushort MAP_PLAYER_SYNC_RESPONSE = 0x1203;
        public const ushort PRE_CHANGE_MAP_REQUEST = 0x1204;
        public const ushort PRE_CHANGE_MAP_RESPONSE = 0x1205;
        /// <summary>Leaving through a gateway; the server answers with ENTER_MAP_RESPONSE.</summary>
        public const ushort CHANGE_MAP_REQUEST = 0x1210;
        public const ushort MAP_PLAYER_SYNC_INFO_RESPONSE = 0x1213;

        public const ushort EQUIPMENT_STRENGTHEN_RESPONSE = 4913;
        public const ushort EQUIP_PROMOTE_RESPONSE = 4921;

        // Store purchase, module 0x19 (picked).
        public const ushort PURCHASE_PARM_REQ = 0x1920;
        public const ushort PURCHASE_PARM_RSP = 0x1921;
        public const ushort TRANSACTION_RECEIPT_REQ = 0x1922;
        public const ushort TRANSACTION_RECEIPT_RSP = 0x1923;
    }

    /// <summary>
    /// The map system's names for the map ids.
    /// </summary>
    public enum RegionPlayerActID : ushort
    {
        EnterMapResponse = ProtocolID.ENTER_MAP_RESPONSE,
        MapPlayerSyncResponse = ProtocolID.MAP_PLAYER_SYNC_RESPONSE,
        MapPlayerSyncInfoResponse = ProtocolID.MAP_PLAYER_SYNC_INFO_RESPONSE,
        ChangeMapResponse = ProtocolID.PRE_CHANGE_MAP_RESPONSE,
    }

    /// <summary>
    /// Chat ids. RegionEntity queues 8201 as the chat message.
    /// </summary>
    public enum MsgID : ushort
    {
        SC_SearchItem = 8199,
        CS_ChatMsg = 8200,
        SC_ChatMsg = 8201,
        GlobalMsgResponse = SC_ChatMsg,
        /// <summary>The answer to the sender of a chat message (picked).</summary>
        SC_NoviceChat = 0x2010,
    }

    /// <summary>
    /// The chat system's names for the chat ids it receives.
    /// </summary>
    public enum kMsgIdServcerSend : ushort
    {
        GLOBAL_CHAT_RESP = MsgID.SC_ChatMsg,
        GLOBAL_CHAT_RESP_RESULT = MsgID.SC_NoviceChat,
        SEACH_ITEM_RESP = MsgID.SC_SearchItem,
    }

    /// <summary>
    /// Mail and sophon ids.
    /// </summary>
    public enum ID : ushort
    {
        eMSG_SEND_MAIL_RESPONSE = 8723,
        // Sophon, module 0x13 (picked; 0x1378 is left for the replace request, which returns 0).
        eMSG_SOPHON_REQUEST = 0x1376,
        eMSG_SOPHON_RESPONSE = 0x1377,
        eMSG_SOPHON_CHANGE_RESPONSE = 0x1379,
    }

    /// <summary>
    /// The sophon system's names for the sophon responses.
    /// </summary>
    public enum RequestID : ushort
    {
        MSC_SOPHON_RESPONSE = ID.eMSG_SOPHON_RESPONSE,
        MSC_SOPHON_REPLACE_RESPONSE = ID.eMSG_SOPHON_CHANGE_RESPONSE,
    }

    /// <summary>
    /// Fashion and battle-entry ids.
    /// </summary>
    public enum MessageType : ushort
    {
        FashionInfoNotify = 4869,
        FashionEquipResponse = 4897,
        FashionUnequipResponse = 4899,
        FasionExpireNotify = 4901,
        FashionBuyResponse = 4903,
        ENTER_BATTLE_RESPONSE = 9473,
        BATTLE_REBIRTH_RESPONSE = 9489,
        ENTER_SHENYUAN_RESPONSE = 12289,
    }

    /// <summary>
    /// Endless-defence ids.
    /// </summary>
    public enum ProtoMessage : ushort
    {
        GetEndlessDefenceInfo_Response = 8497,
        RefreshEndlessDefenceBuff_Response = 8499,
        BuyEndlessDefenceBuff_Response = 8501,
        ResetEndlessDefenceProcess_Response = 8503,
        EnterEndlessDefence_Response = 8505,
        EndlessDefenceMid_Response = 8513,
        /// <summary>Pushed when a defence battle ends (picked).</summary>
        ExitBatteEnd_request = 0x2143,
        /// <summary>Boss-away answers (picked; no classes in the client).</summary>
        BOSSAway_GetInfo_response = 0x2161,
        BOSSAway_ZhengBa_response = 0x2163,
        BRS_PVE_Response_Result = GameProtocol.BATTLE_RESULT_RESPONSE,
        BuyFlopTimes_response = 12565,
        EndlessDefenceGetAllReward_response = 12567,
    }

    /// <summary>
    /// The legacy instance (FB) messages all use one id; nothing sends them.
    /// </summary>
    public enum ProtocolMessageEnum : ushort
    {
        MSG_MF_COMBAT = 0x8888,
    }

    /// <summary>
    /// Daily activity ids.
    /// </summary>
    public class MessageCenter
    {
        public enum MessageId : ushort
        {
            S_NEW_GETDAILYACTIVITYINFO_RESPONSE = 5653,
            S_NEW_GETTREASUREBOX_RESPONSE = 5655,
        }
    }

    /// <summary>
    /// Mount ids.
    /// </summary>
    public class MessageIdentity
    {
        public enum Identity : ushort
        {
            MOUNT_LIST_CODE = 9729,
            MOUNT_RIDE_CODE = 9731,
            MOUNT_UPGRADE_CODE = 9733,
            MOUNT_ADVANCED_CODE = 9735,
            MOUNT_BREAK_CODE = 9745,
            MOUNT_GET_CODE = 9747,
            MOUNT_SPALL_INFO_NOTSIFY_CODE = 9749,
            MOUNT_SPALL_INFO_CHANGE_NOTSIFY_CODE = 9751,
            MOUNT_SKILL_UPGRADE_CODE = 9753,
            MOUNT_REBIRTH_CODE = 9761,
        }
    }

    /// <summary>
    /// Login and role ids, as SC.&lt;message&gt;.MsgID.
    /// </summary>
    public static class SC
    {
        public static class CreateCharacterResponse
        {
            public const ushort MsgID = 4115;
        }

        public static class RandomNameResponse
        {
            public const ushort MsgID = 4117;
        }

        public static class AccountVerifyResponse
        {
            public const ushort MsgID = 4131;
        }

        public static class CharacterInfoResponse
        {
            public const ushort MsgID = 4371;
        }
    }
}

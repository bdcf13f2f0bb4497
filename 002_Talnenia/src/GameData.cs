/*
 * Keeps session game data on one persistent Unity object that is reached through a static
 * instance: login, character, inventory, equipment and player records, plus queues of chat and
 * sync protocol messages. MFAwake sets the instance, keeps the object alive across scene loads,
 * creates the records and then loads the login info. Clean nulls the records when the object is
 * destroyed. Push methods append whole batches. Pop methods move everything queued into one shared
 * buffer and empty the queue.
 */
using System.Collections.Generic;
using Talnenia.Net;

public class GameData : MFMonoBehaviour
{
    public const uint DEFAULT_PLAYER_INFO_ID = 65535;
    public LoginInfo m_Data_LoginInfo;
    public CharacterInitInfoNotify m_Data_CharacterInfo;
    CharacterInventoryNotify m_Data_Inventory;
    public CharacterEquipmentNotify m_Data_Equip;
    public AssemblerInfo m_Data_PlayerInfo;

    public List<Protocol> m_MsgListChat = new List<Protocol>();
    /// <summary>
    /// Shared return buffer for both Pop methods. Each Pop clears it first, so a list returned
    /// earlier is emptied by the next Pop of either kind.
    /// </summary>
    public List<Protocol> tmp = new List<Protocol>();

    public List<Protocol> m_MsgListSync = new List<Protocol>();

    public static GameData Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Null until MFAwake runs, so Instance returns null before then.
    /// </summary>
    static GameData m_instance = null;

    public void Save()
    {
        m_Data_LoginInfo.Save();
    }

    public void Load()
    {
        m_Data_LoginInfo.Load();
    }
    public void Reset()
    {
        PlayerProfile.Clear();
    }

    /// <summary>
    /// 背包数据
    /// </summary>
    public CharacterInventoryNotify Data_Inventory
    {
        get
        {
            return m_Data_Inventory;
        }
        set
        {
            m_Data_Inventory = value;
        }
    }

    /// <summary>
    /// 还原
    /// </summary>
    public void Clean()
    {
        m_Data_LoginInfo = null;

        m_Data_CharacterInfo = null;
        m_Data_Inventory = null;
        m_Data_Equip = null;
        m_Data_PlayerInfo = null;

        m_MsgListChat.Clear();

        tmp.Clear();
    }

    protected override void MFAwake()
    {
        base.MFAwake();
        m_instance = this;
        DontDestroyOnLoad(gameObject);

        m_Data_LoginInfo = new LoginInfo();                     // 登录
        m_Data_CharacterInfo = new CharacterInitInfoNotify();   // 角色
        m_Data_Inventory = new CharacterInventoryNotify();      // 背包
        m_Data_Equip = new CharacterEquipmentNotify();          // 装备

        PlayerProfile.Initialize(); 
        // Must follow the creation of m_Data_LoginInfo above, since Load dereferences it.
        Load();
    }

    protected override void MFOnDestroy()
    {
        Clean();
        base.MFOnDestroy();
    }

    public void PushChatContents(List<Protocol> list)
    {
        m_MsgListChat.AddRange(list);
    }

    public List<Protocol> PopChatContents()
    {
        // Refills the shared buffer and empties the chat queue, so each queued message is handed
        // out once.
        tmp.Clear();
        tmp.AddRange(m_MsgListChat);
        m_MsgListChat.Clear();
        return tmp;
    }

    public void PushSyncContents(List<Protocol> list)
    {
        m_MsgListSync.AddRange(list);
    }

    public List<Protocol> PopSyncContents()
    {
        tmp.Clear();
        tmp.AddRange(m_MsgListSync);
        m_MsgListSync.Clear();
        return tmp;
    }
}

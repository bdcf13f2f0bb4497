/*
 * Holds login session fields and parses the server list into records, which are sorted and copied
 * into GameLogic's server list response. LoginInfo persists only the account and password, through
 * PlayerProfile. ServerList splits pipe-separated records into ServerInfo objects. updateGameData
 * then rebuilds the all, visited and recommended lists, with the all list ordered by server-ID
 * group and sort value. Only after that does the constructor store the user name, token and time.
 */
using System;

public class LoginInfo
{
    public int m_serverID;
    public string m_serverName;
    public string m_account;
    public string m_pwd;
    public string m_mac;
    public string m_platform;
    public int m_accountID;
    public string m_verifyStr;
    public string m_Agreementmessage;
    public string m_gameip;
    public int m_gameport;
    public bool m_bIsFirstLogin;
    public string m_randName;
    public bool m_bIsRole;
    public bool m_Grui;

    public LoginInfo()
    {
        m_serverID = 0;
        m_serverName = string.Empty;
        m_account = string.Empty;
        m_pwd = string.Empty;
        m_mac = string.Empty;
        m_platform = string.Empty;
        m_accountID = 0;
        m_verifyStr = string.Empty;
        m_Agreementmessage = string.Empty;
        m_gameip = string.Empty;
        m_gameport = 0;
        m_bIsFirstLogin = true;
        m_randName = string.Empty;
        m_bIsRole = false;
        m_Grui = true;
    }

    public void Save()
    {
        PlayerProfile.SaveUsername(m_account);
        PlayerProfile.SavePassWord(m_pwd);
    }

    public void Load()
    {
        m_account = PlayerProfile.LoadUsername();
        m_pwd = PlayerProfile.LoadPassWord();
    }
}

public class ServerList
{
    public System.Collections.Generic.List<ServerInfo> serverList = new System.Collections.Generic.List<ServerInfo>();
    public System.Collections.Generic.List<ServerInfo> RecommendServerList = new System.Collections.Generic.List<ServerInfo>();
    public string userName = string.Empty;
    public string token = string.Empty;
    public string time = string.Empty;

    public ServerList(string sl, string recommendServer, string u, string t, string m)
    {
        if (!string.IsNullOrEmpty(sl))
        {
            // Empty segments are skipped, so a trailing or doubled pipe adds no record.
            foreach (string s in sl.Split('|'))
            {
                if (!string.IsNullOrEmpty(s))
                {
                    serverList.Add(new ServerInfo(s));
                }
            }
        }

        if (!string.IsNullOrEmpty(recommendServer))
        {
            foreach (string s in recommendServer.Split('|'))
            {
                if (!string.IsNullOrEmpty(s))
                {
                    RecommendServerList.Add(new ServerInfo(s));
                }
            }
        }

        updateGameData();

        userName = u;
        token = t;
        time = m;
    }

    public void updateGameData()
    {
        // The three shared lists are emptied first, so each call replaces their contents rather
        // than appending.
        GameLogic.m_ServerListResponse.visitedServerList.Clear();
        GameLogic.m_ServerListResponse.allServerList.Clear();
        GameLogic.m_ServerListResponse.RecommendServer.Clear();
        // PlayerPrefs.GetInt returns 0 when the key is missing. The server whose ID matches this
        // value is added to the visited list.
        int serverId = UnityEngine.PlayerPrefs.GetInt("serverId");

        // Sorts serverList in place, so getServerInfo sees the sorted order; the recommended list
        // keeps its input order.
        insertionSort<ServerInfo>(this.serverList, compare);

        foreach (ServerInfo s in this.serverList)
        {
            Talnenia.Net.ServerInfo serverInfo = new Talnenia.Net.ServerInfo();
            serverInfo.id = s.serverId;
            serverInfo.name = s.serverName;
            serverInfo.state = s.serverModify;
            // A serverState of 0 overrides serverModify and forces state 3.
            if (s.serverState == 0)
            {
                serverInfo.state = 3; 
            }
            GameLogic.m_ServerListResponse.allServerList.Add(serverInfo);
            if (s.serverId == serverId)
            {
                GameLogic.m_ServerListResponse.visitedServerList.Add(serverInfo);
            }
        }

        foreach (ServerInfo s in RecommendServerList)
        {
            Talnenia.Net.ServerInfo serverInfo = new Talnenia.Net.ServerInfo();
            serverInfo.id = s.serverId;
            serverInfo.name = s.serverName;
            serverInfo.state = s.serverModify;
            if (s.serverState == 0)
            {
                serverInfo.state = 3; 
            }
            GameLogic.m_ServerListResponse.RecommendServer.Add(serverInfo);
        }
    }

    void insertionSort<T>(System.Collections.Generic.IList<T> list, System.Comparison<T> comparison)
    {
        if (list == null) throw new System.ArgumentNullException("list");
        if (comparison == null) throw new System.ArgumentNullException("comparison");

        // Stable insertion sort: an element only moves past neighbours that compare greater, so
        // equal elements keep their input order. Cost grows quadratically with list length.
        for (int i = 1; i < list.Count; i++)
        {
            T tmp = list[i];
            int j;
            for (j = i; j > 0 && comparison(list[j - 1], tmp) > 0; j--)
            {
                list[j] = list[j - 1];
            }
            list[j] = tmp;
        }
    }

    int compare(ServerInfo a, ServerInfo b)
    {
        // Groups IDs by their last three digits in blocks of ten: remainders 1 to 10 give group 0,
        // 11 to 20 give group 1, and 0 gives -1. Example: ID 1005 has remainder 5 and group (5 +
        // 9) / 10 - 1 = 0; ID 1015 has remainder 15 and group 1.
        int aMod = a.serverId % 1000;
        int bMod = b.serverId % 1000;

        int aVal = 0;
        int bVal = 0;
        // Integer division truncates toward zero, so a remainder of 0, or -5 from a negative ID,
        // gives 0 - 1 = -1.
        if (aMod <= 0)
        {
            aVal = aMod / 10 - 1;
        }
        else
        {
            aVal = (aMod + 9) / 10 - 1;
        }

        if (bMod <= 0)
        {
            bVal = bMod / 10 - 1;
        }
        else
        {
            bVal = (bMod + 9) / 10 - 1;
        }

        // Higher groups sort first, and within a group a lower serverSort sorts first. So ID 1015
        // comes before ID 1005 whatever their serverSort.
        if (aVal > bVal)
        {
            return -1;
        }
        else if (aVal == bVal)
        {
            if (a.serverSort > b.serverSort)
            {
                return 1;
            }
            else if (a.serverSort == b.serverSort)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Linear search that returns the first match, or null when none matches.
    /// </summary>
    public ServerInfo getServerInfo(int id)
    {
        foreach (ServerInfo s in serverList)
        {
            if (s.serverId == id)
            {
                return s;
            }
        }

        return null;
    }

    public class ServerInfo
    {
        public int areaId;
        public int areaName;
        public int serverId;
        public string serverName = string.Empty;
        public int logicId;
        public byte serverState;
        public byte serverModify;
        public bool isPublic;
        public string serverIp = string.Empty;
        public int serverPort;
        public int serverSort;

        public ServerInfo(string si)
        {
            // Expects at least eleven comma-separated fields. Fewer throw
            // IndexOutOfRangeException; a non-numeric number field throws FormatException, and a
            // state above 255 throws OverflowException. These exceptions propagate out of the
            // ServerList constructor.
            string[] temp = si.Split(',');
            areaId = int.Parse(temp[0]);
            areaName = int.Parse(temp[1]);
            serverId = int.Parse(temp[2]);
            logicId = int.Parse(temp[3]);
            serverState = byte.Parse(temp[4]);
            serverModify = byte.Parse(temp[5]);
            serverName = temp[6];
            // Field 7 equal to 1 marks the server public; any other number does not.
            isPublic = int.Parse(temp[7]) == 1;
            serverIp = temp[8];
            serverPort = int.Parse(temp[9]);
            serverSort = int.Parse(temp[10]);
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the client remembers between runs, kept in PlayerPrefs: the last account and password,
/// the list of accounts used on this device (newest first, at most MAX_USERS) and the resource
/// pack in use.
/// </summary>
public static class PlayerProfile
{
    public const string KEY_USERNAME = "PlayerProfile.Username";
    public const string KEY_PASSWORD = "PlayerProfile.Password";
    public const string KEY_RESNAME = "PlayerProfile.ResName";
    public const string KEY_USERINFO = "PlayerProfile.UserInfo";

    /// <summary>
    /// Accounts kept in the list.
    /// </summary>
    public const int MAX_USERS = 5;

    private const char ENTRY_SEPARATOR = '\n';
    private const char FIELD_SEPARATOR = '\t';

    /// <summary>
    /// Makes sure the stored values exist (empty when never saved).
    /// </summary>
    public static void Initialize()
    {
        if (!PlayerPrefs.HasKey(KEY_USERNAME))
        {
            PlayerPrefs.SetString(KEY_USERNAME, string.Empty);
        }
        if (!PlayerPrefs.HasKey(KEY_PASSWORD))
        {
            PlayerPrefs.SetString(KEY_PASSWORD, string.Empty);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Forgets the last account and its password; the account list and pack stay.
    /// </summary>
    public static void Clear()
    {
        PlayerPrefs.DeleteKey(KEY_USERNAME);
        PlayerPrefs.DeleteKey(KEY_PASSWORD);
        PlayerPrefs.Save();
    }

    public static void SaveUsername(string username)
    {
        PlayerPrefs.SetString(KEY_USERNAME, username ?? string.Empty);
        PlayerPrefs.Save();
    }

    public static string LoadUsername()
    {
        return PlayerPrefs.GetString(KEY_USERNAME, string.Empty);
    }

    public static void SavePassWord(string password)
    {
        PlayerPrefs.SetString(KEY_PASSWORD, password ?? string.Empty);
        PlayerPrefs.Save();
    }

    public static string LoadPassWord()
    {
        return PlayerPrefs.GetString(KEY_PASSWORD, string.Empty);
    }

    /// <summary>
    /// The resource pack saved last, or ProjectSystem's default when none was saved.
    /// </summary>
    public static string GetResName()
    {
        string name = PlayerPrefs.GetString(KEY_RESNAME, string.Empty);
        return string.IsNullOrEmpty(name) ? ProjectSystem.UPDATE_DEFAULT_RESNAME : name;
    }

    public static void SaveResName(string resName)
    {
        PlayerPrefs.SetString(KEY_RESNAME, resName ?? string.Empty);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Puts the account first in the list (replacing its earlier entry and password) and drops the
    /// oldest beyond MAX_USERS. An empty name is not stored.
    /// </summary>
    public static void SaveUserInfo(string username, string password)
    {
        if (string.IsNullOrEmpty(username))
        {
            return;
        }
        List<LocalUserInfo> users = new List<LocalUserInfo>(LoadUserInfo());
        users.RemoveAll(u => u.username == username);
        users.Insert(0, new LocalUserInfo(username, password ?? string.Empty));
        if (users.Count > MAX_USERS)
        {
            users.RemoveRange(MAX_USERS, users.Count - MAX_USERS);
        }
        List<string> entries = new List<string>();
        foreach (LocalUserInfo user in users)
        {
            entries.Add(Clean(user.username) + FIELD_SEPARATOR + Clean(user.password));
        }
        PlayerPrefs.SetString(KEY_USERINFO, string.Join(ENTRY_SEPARATOR.ToString(), entries.ToArray()));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The remembered accounts, newest first (empty when none).
    /// </summary>
    public static LocalUserInfo[] LoadUserInfo()
    {
        List<LocalUserInfo> users = new List<LocalUserInfo>();
        string text = PlayerPrefs.GetString(KEY_USERINFO, string.Empty);
        if (!string.IsNullOrEmpty(text))
        {
            foreach (string entry in text.Split(ENTRY_SEPARATOR))
            {
                if (entry.Length == 0)
                {
                    continue;
                }
                int at = entry.IndexOf(FIELD_SEPARATOR);
                string name = at < 0 ? entry : entry.Substring(0, at);
                string password = at < 0 ? string.Empty : entry.Substring(at + 1);
                users.Add(new LocalUserInfo(name, password));
            }
        }
        return users.ToArray();
    }

    private static string Clean(string value)
    {
        return value.Replace(ENTRY_SEPARATOR, ' ').Replace(FIELD_SEPARATOR, ' ');
    }
}

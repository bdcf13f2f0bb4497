/*
 * Holds private voice path strings, two of them copied from ProjectSystem when an instance is
 * made.
 */
using UnityEngine;

public class VoiceMgr
{
    private string VOICE_SERVER_FILE_PATH = "http://voice.example/upload";//voice文件目录
    private string VOICE_LOCAL_FILE_PATH = ProjectSystem.BaseStreamingAssets;//本地缓存目录
    private string test_voice_path = ProjectSystem.VOICE_URL;
}

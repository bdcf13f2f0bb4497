/// <summary>
/// State of a voice message: idle, being uploaded or downloaded, played.
/// </summary>
public enum VoiceStatus
{
    None = 0,
    Normal,
    Upload,
    UploadSuccess,
    UploadFailed,
    Download,
    DownloadSuccess,
    DownloadFailed,
    Play,
}

using System;

/// <summary>
/// Receives the progress of a GameUpdater, always on the main thread.
/// </summary>
public interface GameUpdaterListen
{
    /// <summary>All files are up to date.</summary>
    void OnGameUpdaterDone();

    /// <summary>The downloaded files are being checked.</summary>
    void OnGameUpdaterValidating();

    /// <summary>Bytes downloaded and unpacked so far, of the totals, with the speeds in bytes a second.</summary>
    void OnGameUpdaterProgress(long currentdownload, long totaldownload, long downSpeed, long currentUnzip, long totalUnzip, long unzipSpeed);

    /// <summary>The folder for the files could not be made.</summary>
    void OnGameCreateDirectoryInfoError(Exception e);

    /// <summary>The update list could not be read.</summary>
    void OnGameInitError(Exception e);

    /// <summary>A download failed.</summary>
    void OnGameUpdaterError(Exception e);

    /// <summary>Not enough free space for the files.</summary>
    void OnGameUpdaterNoEnough(Exception e);
}

/*
 * Copies the game's initial MPQ resources into writable storage when the bundled update text
 * differs from the last one applied, or when no earlier copy was recorded. Begin starts a
 * coroutine that reads the update text and then calls AndroidBegin. AndroidBegin writes that text
 * to a temp file and starts an MFThread running AndroidLocal, which counts and unpacks the MPQ/
 * entries of the archive at Application.dataPath. The worker writes the progress fields and mOver,
 * which Update and IsOver read. End records the verify file, stops the thread and deletes the temp
 * file.
 */
using System;
using System.IO;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
///  客户端资源初始化管理类
///  客户端在初始化时, stream_path 下没有资源, 从StreamingAssets 加载初始资源
/// </summary>
public class GameLocal 
{
    /// <summary>
    /// Source and target roots for the directory-copy path (Local and CopyFiles); the archive path
    /// writes straight under the storage folder instead.
    /// </summary>
    string destFolder = string.Empty;
    string srcFolder = string.Empty;
    /// <summary>
    /// Storage folder with a trailing slash; UPDATE_VERIFY is appended to it to form the verify
    /// file path.
    /// </summary>
    string packageversiontxtPath;
    /// <summary>
    /// Temp copy of the update text read from StreamingAssets; once written, packageBundleTmp holds
    /// this path.
    /// </summary>
    string TMP_PATH                 = string.Empty;
    /// <summary>
    /// File name of the copy of the last applied update text; IsFirst compares the temp file
    /// against it.
    /// </summary>
    string UPDATE_VERIFY            = "Delete=ReloadPackage.xbb";
    /// <summary>
    /// mTip, mCurrentTip and mPercent are written by the count, copy and unpack steps and forwarded
    /// on each Update to MpqEntity.LocalUpdate.
    /// </summary>
    string mTip                     = string.Empty;
    string mCurrentTip              = string.Empty;
    float  mPercent                 = 0.0f;
    /// <summary>
    /// Becomes true when the local step finishes, including when it is skipped or an unpack fails;
    /// read through IsOver.
    /// </summary>
    bool   mOver                    = false;
    MFThread mThread                = null;
    /// <summary>
    /// Stays empty until AndroidBegin writes the temp file; while it is empty, IsFirst returns
    /// false and nothing is copied.
    /// </summary>
    string packageBundleTmp         = string.Empty;
    string sApkPath                 = string.Empty;
    GameLocalHelperMono mGameLocalHelper;

    MpqEntity mMpqEntity            = null;

    /// <summary>
    /// mCountFiles is the progress denominator; curCount goes up by one for each file copied or
    /// unpacked.
    /// </summary>
    int mCountFiles                 = 0;
    int curCount                    = 0;
    /// <summary>
    /// Set when UnpackFiles throws, so MarkCopySign skips writing the verify file and the next run
    /// tries the copy again.
    /// </summary>
    bool mUnpackFailed              = false;

    public GameLocal(MpqEntity mgr)
    {
        // Sets up the shared static alert host before any step can report an error through
        // GameLocalHelper.JugeException.
        GameLocalHelper.GameLocalHelperInit();
        TMP_PATH = ProjectSystem.StorageFolder + "/~VerifyTmp.sbb";
        mMpqEntity = mgr;
        mCountFiles = 0;
        destFolder = ProjectSystem.StorageFolder + "/MPQ/";
        srcFolder = ProjectSystem.BaseMPQ + "/MPQ/";
        packageversiontxtPath = ProjectSystem.StorageFolder + "/";
        sApkPath = Application.dataPath;

        Debuger.Log("destFolder " + destFolder);
        Debuger.Log("srcFolder " + srcFolder);
        Debuger.Log("sApkPath " + sApkPath);

        PreBegin();
    }

    public void Update()
    {
        // Forwards the current progress values, which the worker thread may have changed since the
        // last call.
        mMpqEntity.LocalUpdate(mTip, mPercent, mCurrentTip);
    }

    /// <summary>
    /// Returns false when there is no temp update text. Returns true when no verify file exists yet
    /// or when MD5.Com gives different results for the verify file and the temp file. It also
    /// creates the storage folder so the verify file can be written there later.
    /// </summary>
    private bool IsFirst()
    {
        if(string.IsNullOrEmpty(packageBundleTmp))
        {
            return false;
        }
        if (!Directory.Exists(packageversiontxtPath))
        {
            Directory.CreateDirectory(packageversiontxtPath);
        }
        string loadPath = packageversiontxtPath + UPDATE_VERIFY;
        if (!File.Exists(loadPath))
        {
            return true;
        }
        string oldCode = MD5.Com(loadPath);
        string newCode = MD5.Com(packageBundleTmp);
        if (oldCode != newCode)
        {
            return true;
        }
        return false;
        
    }

    private void PreBegin()
    {


    }

    /// <summary>
    /// Deletes the temp file and clears the path; failures are only logged. It runs last in End
    /// because MarkCopySign still needs to read the temp file.
    /// </summary>
    private void PreEnd()
    {
        try
        {
            if (!string.IsNullOrEmpty(packageBundleTmp) && File.Exists(packageBundleTmp))
            {
                File.Delete(packageBundleTmp);
            }
            packageBundleTmp = string.Empty;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Copies the temp update text over the verify file, so the next IsFirst finds equal files and
    /// skips the copy. It does nothing after a failed unpack or when the temp file is gone.
    /// </summary>
    private void MarkCopySign()
    {
        try
        {
            string loadPath = packageversiontxtPath + UPDATE_VERIFY;
            if(mUnpackFailed || !File.Exists(packageBundleTmp))
            {
                return;
            }
            streamcopy(packageBundleTmp, loadPath);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e);
        }
    }

    public bool IsOver()
    {
        return mOver;
    }

    /// <summary>
    /// Shows a full-percent tip, makes sure the coroutine host exists, then starts GetUpdateTxt,
    /// which calls AndroidBegin when the read finishes.
    /// </summary>
    public void Begin()
    {
        Debuger.Log("GameLocal.Begin " + Application.platform + " " + Time.time);
        mPercent = 1.0f;
        mTip = TextConstant.GetValue(TextConstantName.MPQLOCAL);
        mCurrentTip = string.Empty;
        GameLocalHelperCreate();
        mGameLocalHelper.StartCoroutine(mGameLocalHelper.GetUpdateTxt(this));
    }

    /// <summary>
    /// Empty text finishes at once with nothing copied. If writing the temp file throws, the error
    /// is only logged and packageBundleTmp is not set, so the worker just sets mOver. The mThread
    /// check keeps a repeated call from starting a second worker.
    /// </summary>
    protected internal void AndroidBegin()
    {
        if(string.IsNullOrEmpty(mGameLocalHelper.text))
        {
            mOver = true;
            return;
        }
        try
        {
            GameLocalHelper.GameLocalHelperInit();
            string path = Path.GetDirectoryName(TMP_PATH);
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            File.WriteAllText(TMP_PATH, mGameLocalHelper.text);
            packageBundleTmp = TMP_PATH;

        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
        }
        if (mThread == null)
        {
            mOver = false;
            mThread = new MFThread(AndroidLocal, 0);
            mThread.StartThread();
        }
    }


    /// <summary>
    /// Finds or creates the GameObject "gameLocalHelper" and reuses or adds its
    /// GameLocalHelperMono. This object hosts the coroutine and is separate from the
    /// "__GameLocalHelperMono" object used for alerts.
    /// </summary>
    private void GameLocalHelperCreate()
    {
        if (mGameLocalHelper == null)
        {
            string name = "gameLocalHelper";
            GameObject obj = GameObject.Find(name);
            if (obj == null)
            {
                obj = new GameObject();
                obj.name = name;
                mGameLocalHelper = obj.AddComponent<GameLocalHelperMono>();
            }
            else
            {
                mGameLocalHelper = obj.GetComponent<GameLocalHelperMono>();
                if (mGameLocalHelper == null)
                {
                    mGameLocalHelper = obj.AddComponent<GameLocalHelperMono>();
                }
            }
        }
    }

    /// <summary>
    /// Order matters: MarkCopySign reads the temp file before PreEnd deletes it, and the worker is
    /// stopped before the temp file is removed.
    /// </summary>
    public void End()
    {
        Debuger.Log("GameLocal.End  " + Time.time);
        MarkCopySign();
        GameLocalHelperDestroy();
        if (mThread != null)
        {
            mThread.StopThread();
            mThread = null;
        }
        PreEnd();
    }

    /// <summary>
    /// Only drops the reference; the GameObject and its component stay in the scene.
    /// </summary>
    private void GameLocalHelperDestroy()
    {
        if (mGameLocalHelper != null)
        {
            mGameLocalHelper = null;
        }
    }

    /// <summary>
    /// Directory-copy variant: when IsFirst is true, it counts the files under srcFolder and
    /// mirrors them into destFolder. An exception raises an alert and returns before mOver is set.
    /// </summary>
    private void Local()
    {
        Debuger.Log("GameLocal.Local");
        try
        {
            if (IsFirst())
            {
                // mCountFiles is passed by ref so that every recursive call adds into it, and the
                // total is then assigned back.
                mCountFiles = CountFiles(srcFolder, ref mCountFiles);
                CopyFiles(srcFolder, destFolder);
            }
        }
        catch (Exception e)
        {
            Debuger.LogWarning(e);
            GameLocalHelper.JugeException(e, TextConstant.GetValue(TextConstantName.BTN_RECONNECT), (e == null) ? string.Empty : e.Message, HandleGameUpdaterError);
            return;
        }
        mOver = true;
    }

    /// <summary>
    /// Depth-first walk in which every level adds its own file count. For example, a root with 2
    /// files and one subfolder with 3 files gives 5.
    /// </summary>
    private int CountFiles(string varFromDirectory, ref int count)
    {
        string[] directorylist = Directory.GetDirectories(varFromDirectory);
        if (directorylist.Length > 0)
        {
            foreach (string directory in directorylist)
            {
                string newFolder = directory;
                CountFiles(newFolder, ref count);
            }
        }
        string[] filelist = Directory.GetFiles(varFromDirectory);
        count += filelist.Length;
        mPercent = 1.0f;
        mTip = TextConstant.GetValue(TextConstantName.MPQLOCALCOUNT);
        mCurrentTip = mCountFiles.ToString();
        return count;
    }


    /// <summary>
    /// Creates the target first, then recurses into subfolders before copying this level's files.
    /// Each level has its own try, so a failure in a subfolder raises an alert while the parent
    /// goes on with its files.
    /// </summary>
    private void CopyFiles(string varFromDirectory, string varToDirectory)
    {
        Debuger.Log("GameLocal.CopyFiles  " + varFromDirectory + " to " + varToDirectory);
        try
        {
            Directory.CreateDirectory(varToDirectory);
            if (!Directory.Exists(varFromDirectory))
            {
                return;
            }
            string[] directorylist = Directory.GetDirectories(varFromDirectory);
            if (directorylist.Length > 0)
            {
                foreach (string directory in directorylist)
                {
                    string newFolder = directory;
                    string destination = varToDirectory + "/" + Path.GetFileName(directory);
                    CopyFiles(newFolder, destination);
                }
            }
            string[] filelist = Directory.GetFiles(varFromDirectory);
            if (filelist.Length > 0)
            {
                foreach (string file in filelist)
                {
                    string sourcefilename = file;
                    string destFile = varToDirectory + "/" + Path.GetFileName(file);
                    curCount++;
                    // With 3 of 12 files done, the percent is 0.25 and the tip reads "3/12". A
                    // zero total skips the update, which would otherwise divide by zero into an
                    // infinite percent.
                    if (mCountFiles != 0)
                    {
                        mPercent = (float)curCount / (float)mCountFiles;
                        mTip = TextConstant.GetValue(TextConstantName.MPQLOCAL);
                        mCurrentTip = curCount.ToString() + "/" + mCountFiles.ToString();
                    }
                    streamcopy(sourcefilename, destFile);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            GameLocalHelper.JugeException(e, TextConstant.GetValue(TextConstantName.BTN_RECONNECT), e.Message, HandleGameUpdaterError);
        }
    }

    /// <summary>
    /// Copies in 1024-byte chunks, and FileMode.Create replaces any existing target. Only
    /// IOException is caught here and turned into an alert; other exceptions reach the caller's
    /// catch. The finally block flushes and disposes whichever streams were opened.
    /// </summary>
    void streamcopy(string frompath, string topath)
    {
        Debuger.Log("GameUpdateLocal.streamcopy  " + frompath + " to " + topath);
        FileStream src = null;
        FileStream des = null;

        byte[] data = new byte[1024];

        int counter = 0;
        int readBytes = 0;

        try
        {
            src = new FileStream(frompath, FileMode.Open, FileAccess.Read);
            des = new FileStream(topath, FileMode.Create, FileAccess.Write);
            src.Seek(0, SeekOrigin.Begin);
            des.Seek(0, SeekOrigin.Begin);
            while ((readBytes = src.Read(data, 0, 1024)) != 0)
            {
                counter += readBytes;
                des.Write(data, 0, readBytes);
            }

        }
        catch (System.IO.IOException e)
        {
            Debug.LogException(e);
            GameLocalHelper.JugeException(e, TextConstant.GetValue(TextConstantName.BTN_RECONNECT), (e == null) ? string.Empty : e.Message, HandleGameUpdaterError);
        }
        finally
        {
            if (src != null)
            {
                src.Flush();
            }
            if (des != null)
            {
                des.Flush();
            }
            if (src != null)
            {
                src.Dispose();
            }
            if (des != null)
            {
                des.Dispose();
            }
            if (src != null)
            {
                src.Close();
            }
            if (des != null)
            {
                des.Close();
            }
        }
    }

    /// <summary>
    /// Worker thread body. mOver is set whether or not anything was unpacked, so a finished step
    /// does not mean success; mUnpackFailed records a failure.
    /// </summary>
    private void AndroidLocal()
    {
        if (IsFirst())
        {

            Debuger.Log("GameLocal.AndroidLocal sApkPath " + sApkPath);
            mCountFiles = CountFiles(sApkPath);
            UnpackFiles(sApkPath, ProjectSystem.StorageFolder + "/");
        }
        mOver = true;
    }

    /// <summary>
    /// First pass over the archive, used only to get the progress denominator. It counts every
    /// entry whose directory path contains "MPQ/". On an exception it raises an alert and returns
    /// the count reached so far.
    /// </summary>
    private int CountFiles(string file)
    {
        Debuger.Log("GameLocal.CountFiles" + file);
        mTip = TextConstant.GetValue(TextConstantName.MPQLOCALCOUNT);
        mCurrentTip = string.Empty;
        mCountFiles = 0;
        try
        {
            ZipInputStream s = new ZipInputStream(File.OpenRead(file));
            ZipEntry theEntry;
            while ((theEntry = s.GetNextEntry()) != null)
            {
                string directoryName = Path.GetDirectoryName(theEntry.Name);
                string fileName = Path.GetFileName(theEntry.Name);
                // Appending "/" lets an entry that sits directly in the MPQ folder match, for
                // example "assets/MPQ" becomes "assets/MPQ/". The match depends on '/' separators
                // in entry names.
                int i = (directoryName + "/").IndexOf("MPQ/");
                if (i == -1)
                {
                    continue;
                }
                
                mCountFiles++;
                mPercent = 1.0f;
                mTip = TextConstant.GetValue(TextConstantName.MPQLOCALCOUNT);
                mCurrentTip = string.Empty;
            } 
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            GameLocalHelper.JugeException(e, TextConstant.GetValue(TextConstantName.BTN_RECONNECT), (e == null) ? string.Empty : e.Message, HandleGameUpdaterError);
        }
        return mCountFiles;
    }

    /// <summary>
    /// OK callback of the error alert: it leaves the MPQ step and enters it again in the LocalDone
    /// state.
    /// </summary>
    private void HandleGameUpdaterError(UIAlertViewNew sender)
    {
        GameLogic.Instance.QuitMPQ();
        GameLogic.Instance.EnterMPQ(MpqEntity.AssetsState.LocalDone);
    }

    /// <summary>
    /// Reads the archive once and writes each entry under "MPQ/" into dir, keeping the path from
    /// "MPQ/" onward. Any exception stops the remaining entries, sets mUnpackFailed and raises an
    /// alert.
    /// </summary>
    public void UnpackFiles(string file, string dir)
    {
        Debuger.Log("GameLocal.AndroidLocal UnpackFiles" + file + " " + dir);
        try
        {
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            ZipInputStream s = new ZipInputStream(File.OpenRead(file));
            ZipEntry theEntry;
            while ((theEntry = s.GetNextEntry()) != null)
            {
                string directoryName = Path.GetDirectoryName(theEntry.Name);
                string fileName = Path.GetFileName(theEntry.Name);
                int i = (directoryName + "/").IndexOf("MPQ/");
                if (i == -1)
                {
                    continue;
                }
                // For the entry "assets/MPQ/ui/a.bytes", this gives "MPQ/ui", so the folder dir +
                // "MPQ/ui" is created. frompath below becomes "MPQ/ui/a.bytes".
                directoryName = directoryName.Substring(i);
                if (directoryName != String.Empty)
                    Directory.CreateDirectory(dir + directoryName);
                if (fileName != String.Empty)
                {
                    i = theEntry.Name.IndexOf("MPQ/");
                    if (i == -1)
                    {
                        continue;
                    }
                    curCount++;
                    string frompath = theEntry.Name.Substring(i);
                    if (mCountFiles != 0)
                    {
                        mPercent = (float)curCount / (float)mCountFiles;
                        mTip = TextConstant.GetValue(TextConstantName.MPQLOCAL);
                        mCurrentTip = curCount.ToString() + "/" + mCountFiles.ToString();
                    }
                    // Read on ZipInputStream returns only the current entry's data and returns 0
                    // at its end, so this loop writes exactly one entry.
                    FileStream streamWriter = File.Create(dir + frompath);
                    int size = 2048;
                    byte[] data = new byte[2048];
                    while (true)
                    {
                        size = s.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            streamWriter.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }

                    }
                    streamWriter.Close();
                }
            }
            s.Close();
        }
        catch (Exception e)
        {
            mUnpackFailed = true;
            Debug.LogException(e);
            GameLocalHelper.JugeException(e, TextConstant.GetValue(TextConstantName.BTN_RECONNECT), (e == null) ? string.Empty : e.Message, HandleGameUpdaterError);
        }
    }

}

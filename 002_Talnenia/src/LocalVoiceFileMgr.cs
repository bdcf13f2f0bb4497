/*
 * Saves and clears voice data on a background thread under the VoiceData folder. TrySave and
 * ClearAllLocalVoiceData each create an instance whose constructor starts an MFThread running save
 * or clear. That method stops the thread in its finally block and drops the reference. Errors are
 * logged rather than thrown, so callers learn nothing beyond TrySave rejecting null.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class LocalVoiceFileMgr
{
	#region Private Variable Declarations
	
	ChatVoice data;
	
	MFThread thread;

	/// <summary>
	/// The path ends with a slash, so save appends the hashed name directly.
	/// </summary>
	string VOICE_LOCAL_FILE_PATH = ProjectSystem.ApplicationdataPath + "/" + "VoiceData" + "/";
	
	#endregion Private Variable Declarations
	#region Private Function Implementation
	
	LocalVoiceFileMgr()
	{
		thread = new MFThread(clear, 0);
		thread.StartThread();
	}
	
	LocalVoiceFileMgr(ChatVoice data)
	{
		this.data = data;
		thread = new MFThread(save, 0);
		thread.StartThread();
	}
	
	#endregion Private Function Imlementation
	#region Public Function Implementation
	
	public static bool TrySave(ChatVoice data)
	{
		if(data == null)
		{
			return false;
		}
		
		LocalVoiceFileMgr mgr = new LocalVoiceFileMgr(data);
		return true;
	}
	
	public static void ClearAllLocalVoiceData()
	{
		LocalVoiceFileMgr mgr = new LocalVoiceFileMgr();
	}
	void clear()
	{
		string path = VOICE_LOCAL_FILE_PATH;
		try
		{
			if(Directory.Exists(path))
			{
				// The recursive delete removes the folder together with every saved file in it.
				Directory.Delete(path, true);
			}
		}
		catch(Exception e)
		{
			Debuger.LogError(e.Message);
		}
		finally
		{
			if(thread != null)
			{
				thread.StopThread();
			}
			thread = null;
		}
	}
	void save()
	{
		string path = VOICE_LOCAL_FILE_PATH;
		if(!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
		
		FileStream fileStream = null;
		StreamWriter streamWriter = null;
		
		try
		{
			// The file is named by the hex MD5 of data.FileName, which limits the name to 32
			// letters and digits whatever the original name contains.
			fileStream = new FileStream(path + calculateMD5Hash(data.FileName), FileMode.Create);
			streamWriter = new StreamWriter(fileStream);
			
			streamWriter.Write(data.GetData());
		}
		catch(Exception e)
		{
			Debuger.LogError(e.Message);
		}
		finally
		{
			if(streamWriter != null)
			{
				streamWriter.Close();
			}
			
			if(fileStream != null)
			{
				fileStream.Close();
			}
			
			if(thread != null)
			{
				thread.StopThread();
			}
			thread = null;
		}
	}
	
	string calculateMD5Hash(string input)
    {
        System.Security.Cryptography.MD5 md5 = new MD5CryptoServiceProvider();
        byte[] md5bytedate = System.Text.Encoding.ASCII.GetBytes(input);
        md5.ComputeHash(md5bytedate);
        byte[] hash = md5.ComputeHash(md5bytedate);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // X2 gives two uppercase hex digits per byte, so 10 becomes 0A and the 16-byte hash
            // yields 32 characters.
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }
	
	#endregion Public Function Implementation
}

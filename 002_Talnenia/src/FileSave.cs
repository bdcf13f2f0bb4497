/*
 * Stores voice files as text under a local folder, uploads them as multipart form posts and starts
 * downloads, mostly through one shared instance. Write saves bytes as decimal text and Read
 * returns that text. The upload reads the same file and sends it after chat fields taken from
 * voiceData and the login data. formUpload and downloadFile only start asynchronous requests.
 * Their callbacks finish the work and leave results in fields such as readCallBackFileResponse and
 * isDownLoadDone.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using Talnenia.Net;

public class FileSave
{
	/// <summary>
	/// Root for local voice files; Read, Write and the upload all add privateDir below it.
	/// </summary>
	private string VOICE_LOCAL_FILE_PATH = ProjectSystem.BaseStreamingAssets;

	/// <summary>
	/// Both the upload and the download requests go to this address.
	/// </summary>
	private string test_voice_path = ProjectSystem.VOICE_URL;	// 测试地址
	private string VOICE_SERVER_FILE_PATH = "http://voice.example/upload";
	
	/// <summary>
	/// formUpload invokes this with false before it starts a request.
	/// </summary>
	public Action<bool> callback;

	/// <summary>
	/// Carries the file name from formUpload to uploadReadCallback, which names the form part with
	/// it and reads the file from disk.
	/// </summary>
	string readCallBackFileName = String.Empty;
	/// <summary>
	/// Collects the server's reply line by line and is then cut down to one quoted piece of it.
	/// </summary>
	string readCallBackFileResponse = String.Empty;

	string downloadReadCallBackFileName = String.Empty;
	
	USpeaker uspeaker;
	public bool isDownLoadDone;

	public string privateDir = String.Empty;

	public GlobalChatRequest voiceData;
    public FileSave () :base(){}

	static FileSave ins;
	/// <summary>
	/// The first access creates the shared instance, and later accesses return that same object.
	/// </summary>
	public static FileSave Instance
	{
		get{
			if (ins == null)
			{
				ins = new FileSave();
			}
			return ins;
		}
	}
	
	/// <summary>
	/// Returns the whole file as text. Returns null when the file does not exist or reading fails,
	/// and logs the error.
	/// </summary>
	public string Read(string name)
	{
		string filepath = VOICE_LOCAL_FILE_PATH + "/" + privateDir + "/" + name;
		string result = null;
		if (File.Exists(filepath))
		{
			FileStream fileStream = null;
			StreamReader streamReader = null;
			try
			{
				fileStream = new FileStream(filepath, FileMode.Open);
				streamReader = new StreamReader(fileStream);
				result = streamReader.ReadToEnd();
				// The finally block still runs after this return and closes both streams.
				return result;
			}
			catch (Exception e)
			{
				Debuger.LogError(e.Message);
			}
			finally
			{
				if (streamReader != null)
				{
					streamReader.Close();				
				}
				if (fileStream != null)
				{
					fileStream.Close();				
				}
			}	
		}
		return result;
	}
	
	/// <summary>
	/// Creates the folder if it is missing. FileMode.Create replaces an older file of the same
	/// name.
	/// </summary>
	public void Write(byte[] byteArr, string filename)
	{
		string filepath = VOICE_LOCAL_FILE_PATH + "/" + privateDir;
		if (!Directory.Exists(filepath))
		{
			Directory.CreateDirectory(filepath);
		}
		FileStream fileStream = null;
		StreamWriter streamWriter = null;
		try
		{
			fileStream = new FileStream(filepath + "/" + filename, FileMode.Create);
			streamWriter = new StreamWriter(fileStream);
			// Each byte is written as its decimal value followed by a bar, so bytes 7 and 200
			// become the text 7|200| and the file holds only ASCII characters.
			foreach (byte b in byteArr)
			{
				streamWriter.Write((int)b);
				streamWriter.Write("|");
			}	
		}
		catch (Exception e)
		{
			Debuger.LogError(e.Message);
		}
		finally
		{
			if (streamWriter != null)
			{
				streamWriter.Close();				
			}
			if (fileStream != null)
			{
				fileStream.Close();				
			}
		}	
	}
	
	/// <summary>
	/// Only starts the request; the body is written once the request stream is available. voiceData
	/// must be set beforehand, because the callback reads its fields.
	/// </summary>
	public void formUpload(string filename)
    {
		if (callback != null)
		{
			callback(false);
		}
		readCallBackFileName = filename;
        HttpWebRequest request = null;
		
        request = System.Net.WebRequest.Create(test_voice_path) as HttpWebRequest;
        request.Method = "POST";
        request.BeginGetRequestStream(new AsyncCallback(uploadReadCallback), request);
    }

    private void uploadReadCallback(IAsyncResult asynchronousResult)
    {
		#region 上传文件格式
		// The body is built by hand. Each part starts with a line break, two dashes and this
		// boundary, and the body ends with the boundary followed by two dashes.
		string boundary = "---------------------------123821742118716";
        HttpWebRequest webrequest = (HttpWebRequest)asynchronousResult.AsyncState;
        webrequest.Timeout = 300000;
        webrequest.ContentType = "multipart/form-data; boundary=" + boundary;
        webrequest.KeepAlive = true;
        webrequest.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 6.1; zh-CN; rv:1.9.2.6)";
        
        Stream reqStream = webrequest.EndGetRequestStream(asynchronousResult);
        StreamWriter writer = new StreamWriter(reqStream);

        Dictionary<string, string> formData = new Dictionary<string, string>();

		formData.Add("account", GameData.Instance.m_Data_LoginInfo.m_account);
		formData.Add("appid", "30");
		formData.Add("serverId", GameData.Instance.m_Data_LoginInfo.m_serverID.ToString());
		formData.Add("myRoleId", RoleDataManager.getInstance().characterInfo.roleID.ToString());
		formData.Add("acceptRoleId", voiceData.acceptRoleId.ToString());
		formData.Add("channel", voiceData.channel.ToString());
		formData.Add("chatContent", voiceData.chatContent.ToString());
		formData.Add("chatType", voiceData.chatType.ToString());
		formData.Add("isContainFace", voiceData.isContainFace.ToString());
		formData.Add("isContainLink", voiceData.isContainLink.ToString());
		string nameValueTemplate = string.Empty;
        string nameValueFormData = string.Empty;
        if (formData != null)
        {
            foreach (string key in formData.Keys)
            {
                string Name = key;
                // Fields with null values are left out of the form.
                if (formData[key] == null)
                {
                    continue;
                }
                nameValueTemplate = "\r\n--" + boundary + "\r\n";
                nameValueTemplate = nameValueTemplate + "Content-Disposition: form-data; name=\"" + Name + "\"\r\n\r\n";
                nameValueFormData += nameValueTemplate + formData[key];
            }
            writer.Write(nameValueFormData);
        }
        string fileheaderTemplate = string.Empty;
        nameValueFormData = string.Empty;
        fileheaderTemplate = "\r\n--" + boundary + "\r\n";
        fileheaderTemplate = fileheaderTemplate + "Content-Disposition: form-data; name=\"userfile\"; filename=\"" + readCallBackFileName + "\"\r\n";
        fileheaderTemplate += "Content-Type:application/octet-stream\r\n\r\n";
        writer.Write(fileheaderTemplate);
		#endregion
		
		#region 中间数据
		FileStream fs = new FileStream(VOICE_LOCAL_FILE_PATH + "/" + privateDir + "/" + readCallBackFileName, FileMode.Open);
        StreamReader reader = new StreamReader(fs);

        // The byte length is used as the char count. For the ASCII text that Write produces, each
        // byte is one char, so the whole file fits in the buffer.
        int iLeng = (int)reader.BaseStream.Length;
		char[] chrBuffs = new char[iLeng];
        reader.ReadBlock(chrBuffs, 0, iLeng);
        
		writer.Write(chrBuffs);
        writer.Write("\r\n--" + boundary + "--\r\n");
        writer.Flush();
        writer.Close();
        writer = null;

        // The response is fetched synchronously inside this callback, so the callback's thread
        // waits for the server.
        WebResponse response = webrequest.GetResponse();
        StreamReader sr = new StreamReader(response.GetResponseStream());
        string sstrResult = string.Empty;
        while ((sstrResult = sr.ReadLine()) != null)
        {
            // Each line is appended, with a newline, to whatever the field already holds.
            readCallBackFileResponse = readCallBackFileResponse + sstrResult + "\n";
        }
        sr.Close();
        response.Close();
		#endregion
		#region 结尾返回数据
        fs.Flush();
        fs.Close();
		char[] split = new char[]{'"'};
		// Splitting on double quotes puts the text inside the sixth quoted string at index 11, so
		// the reply needs at least eleven quotes. Shorter replies are logged and left whole.
		if (readCallBackFileResponse.Split(split).Length > 11)
		{
			readCallBackFileResponse = readCallBackFileResponse.Split(split)[11];
		}
		else
		{
			Debuger.LogError("update voice file error! " + readCallBackFileResponse);
		}
		#endregion
    }
	
	/// <summary>
	/// Stores the name and speaker, clears isDownLoadDone and starts an asynchronous GET for
	/// test_voice_path, a slash and the name.
	/// </summary>
	public void downloadFile(string fname, USpeaker uspeak, string role_id)
	{
		Debuger.Log("downloadFile");
		downloadReadCallBackFileName = fname;
		uspeaker = uspeak;
		
		string url = test_voice_path + "/" + fname;
		HttpWebRequest httpRequest = System.Net.WebRequest.Create(url) as HttpWebRequest;
		isDownLoadDone = false;
		httpRequest.BeginGetResponse(new AsyncCallback(downloadReadCallback), httpRequest);
	}
	
	private void downloadReadCallback(IAsyncResult asynchronousResult)
    {
        HttpWebRequest request = (HttpWebRequest)asynchronousResult.AsyncState;
        Stream resStream = request.EndGetResponse(asynchronousResult).GetResponseStream();
        StreamReader reader = new StreamReader(resStream);

		// The body is never read; the flag is set once the response stream is obtained. If
		// EndGetResponse throws, isDownLoadDone stays false.
		reader.Close();
		isDownLoadDone = true;
    }
}

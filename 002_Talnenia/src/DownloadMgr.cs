/*
 * Downloads one voice clip over HTTP and reports the outcome to its ChatVoice. TryDownload rejects
 * null. Otherwise the private constructor stores the voice and at once starts an asynchronous GET
 * for ProjectSystem.VOICE_URL, a slash and the voice's FileName. The callback copies the response
 * into memory and passes the bytes to SetData. It then sets DownloadSuccess or DownloadFailed.
 */
using System;
using System.IO;
using System.Net;

public class DownloadMgr
{
	#region Private Variable Declarations.
	
	ChatVoice data;
	
	#endregion Private Variable Declarations.
	#region Private Function Implementation.
	
	DownloadMgr(ChatVoice data)
	{
		this.data = data;
		downloadFile();
	}
	
	#endregion Private Function Implementation.
	#region Public Function Implementation.
	
	public static bool TryDownload(ChatVoice data)
	{
		if(data == null)
		{
			return false;
		}
		// True means only that the request was started; the outcome arrives later through
		// StateChange on the voice.
		DownloadMgr mgr = new DownloadMgr(data);
		return true;
	}
	
	void downloadFile()
	{
		string url = ProjectSystem.VOICE_URL+"/"+data.FileName;
		HttpWebRequest httpRequest = (HttpWebRequest)System.Net.WebRequest.Create(url);
		httpRequest.BeginGetResponse(new AsyncCallback(downloadReadCallback), httpRequest);
	}
	
	private void downloadReadCallback(IAsyncResult asynchronousResult)
	{
		bool success = true;
		try
		{
			HttpWebRequest request = (HttpWebRequest)asynchronousResult.AsyncState;
			
			using(Stream stream = request.EndGetResponse(asynchronousResult).GetResponseStream())
			using(MemoryStream mstream = new MemoryStream(1000))
			{
				int length = 0;
				byte[] buffer = new byte[1000];
				
				// The body is copied in chunks of up to 1000 bytes until Read returns zero at the
				// end of the stream.
				while((length = stream.Read(buffer, 0, buffer.Length)) > 0)
				{
					mstream.Write(buffer, 0, length);
				}
				data.SetData(mstream.ToArray());
			}
		}
		catch(Exception)
		{
			success = false;
		}
		finally
		{
			// Any exception from the request, the read or SetData itself arrives here with success
			// false, so each callback ends in exactly one StateChange call.
			if(success == true)
			{
				data.StateChange(VoiceStatus.DownloadSuccess);
			}
			else
			{
				data.StateChange(VoiceStatus.DownloadFailed);
			}
		}
	}
	#endregion Public Function Implementation.
}

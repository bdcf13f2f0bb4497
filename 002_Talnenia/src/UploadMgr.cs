/*
 * Uploads one voice clip as a multipart/form-data POST away from the caller's thread. TryUpload
 * rejects null; otherwise it starts an upload and returns at once. startUpload opens the request
 * asynchronously, and its callback writes the form fields, the clip bytes and the closing
 * boundary, then reads the JSON reply. A status of 1 passes the server's file name to the
 * ChatVoice, while any other number or any exception marks the clip UploadFailed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using JsonFx.Json;

public class UploadMgr
{
    private string fileName;
    private string BOUNDARY;
    private ChatVoice data;

    private UploadMgr(ChatVoice data)
    {
        this.data = data;
        // The constructor starts the upload itself, so creating the instance is the whole job;
        // TryUpload keeps no reference to it.
        MFThread thread = new MFThread(new ThreadHandle(startUpload), 0);
        thread.StartThread();
    }

    public static bool TryUpload(ChatVoice data)
    {
        if (data == null)
        {
            return false;
        }
        UploadMgr upload = new UploadMgr(data);
        // True only means the upload was started, not that it succeeded; the outcome reaches the
        // ChatVoice through its own methods.
        return true;
    }



    private void startUpload()
    {
        // The boundary includes the current tick count, so each request gets its own separator.
        BOUNDARY = "---------------------------" + DateTime.Now.Ticks;
        HttpWebRequest loHttp = WebRequest.Create(ProjectSystem.VOICE_URL) as HttpWebRequest;
        loHttp.Method = "POST";
        loHttp.ContentType = "multipart/form-data; boundary=" + BOUNDARY;
        // Writing the body continues in uploadReadCallback once the request stream is available.
        loHttp.BeginGetRequestStream(new AsyncCallback(uploadReadCallback), loHttp);
    }

    private void uploadReadCallback(IAsyncResult asynchronousResult)
    {
        try
        {
            HttpWebRequest webRequest = (HttpWebRequest)asynchronousResult.AsyncState;
            string boundary = "--" + BOUNDARY;
            byte[] bytes;

            using (Stream rs = webRequest.EndGetRequestStream(asynchronousResult))
            {
                StringBuilder builder = new StringBuilder();

                Dictionary<string, string> Params = new Dictionary<string, string>();
                Params.Add("appid", "YOUR_APP_ID");
                Params.Add("serverId", GameData.Instance.m_Data_LoginInfo.m_serverID.ToString());
                Params.Add("channel", data.Channel.ToString());
                Params.Add("account", GameData.Instance.m_Data_LoginInfo.m_account);
                Params.Add("myRoleId", RoleDataManager.getInstance().characterInfo.roleID.ToString());
                Params.Add("acceptRoleId", data.AcceptRoleId.ToString());
                Params.Add("chatType", "0");
                Params.Add("chatContent", data.EncodeToSendFormat());
                Params.Add("isContainLink", ((byte)1).ToString());
                Params.Add("isContainFace", ((byte)1).ToString());

                // Each field is written as the boundary line, a Content-Disposition line naming
                // the field, a blank line and then the value, with each line ending in CRLF.
                foreach (string key in Params.Keys)
                {
                    builder.Append(boundary + "\r\n");
                    builder.Append(string.Format("Content-Disposition: form-data; name=\"{0}\"{1}{1}", key, "\r\n"));
                    builder.Append(Params[key] + "\r\n");
                }
                builder.Append(boundary + "\r\n");
                // The file part's headers are written as text, and the raw clip bytes follow
                // directly without any text encoding.
                builder.Append(string.Format("Content-Disposition: form-data; name=\"userfile\"; filename=\"{0}\"{1}", data.FileName, "\r\n"));
                builder.Append(string.Format("Content-Type: application/octet-stream{0}{0}", "\r\n"));

                bytes = Encoding.UTF8.GetBytes(builder.ToString());
                rs.Write(bytes, 0, bytes.Length);

                //文件数据
                bytes = data.GetData();
                rs.Write(bytes, 0, bytes.Length);

                builder = new StringBuilder();
                builder.Append("\r\n");
                // The closing boundary carries two extra hyphens, which marks the end of the
                // multipart body.
                builder.Append(boundary + "--");
                bytes = Encoding.UTF8.GetBytes(builder.ToString());
                rs.Write(bytes, 0, bytes.Length);
            }

            // GetResponse blocks this callback's thread until the server answers.
            using (WebResponse wr = webRequest.GetResponse())
            using (Stream responseStream = wr.GetResponseStream())
            using (StreamReader reader = new StreamReader(responseStream))
            {
                JsonReader jr = new JsonReader(reader.ReadToEnd());
                Dictionary<string, string> result = jr.Deserialize<Dictionary<string, string>>();
                int statusCode = 0;
                // A status that is not an integer leaves the clip's state unchanged, while a
                // missing status or filename key throws and ends in the catch below.
                if (int.TryParse(result["status"], out statusCode))
                {
                    switch (statusCode)
                    {
                        case 1: //成功
                            data.OnFileUploadSucess(result["filename"]);
                            break;
                        case 2: //失败
                            data.StateChange(VoiceStatus.UploadFailed);
                            break;
                        case 10000://没有发送文件
                            data.StateChange(VoiceStatus.UploadFailed);
                            break;
                        case 10001: //发送的文件大小超过限制
                            data.StateChange(VoiceStatus.UploadFailed);
                            break;
                        default:
                            data.StateChange(VoiceStatus.UploadFailed);
                            break;
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any failure while writing or reading, including a missing key in the reply, marks
            // the clip as failed and logs the message.
            data.StateChange(VoiceStatus.UploadFailed);
            Debuger.LogError("Upload Exception: " + e.Message);
        }
    }
}

/*
 * Tracks sent protocols that expect a reply and matches incoming replies against them.
 * SendProtocol asks PushSend whether the id is known. If ProtocolFactory.dicReqRes maps it to a
 * response, a ProtocolCell is queued and the response id is added to the wait list; ids found only
 * in listRequest are sent untracked; unknown ids are logged and not sent. ReviceProtocol removes
 * the matching pending entry and logs how long it waited. Update has to run every frame, because
 * it is what ages each pending entry's waitingTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talnenia.Net
{
    /// <summary>
    ///  网络模块
    /// </summary>
    public class NetModule
    {
        /// <summary>
        /// Response ids still awaited, one per tracked request; sending the same request twice adds
        /// a second entry.
        /// </summary>
        private static List<int> listWaitForResponse = new List<int>();

        /// <summary>
        /// Details for each pending request, kept alongside the id list above.
        /// </summary>
        public static List<ProtocolCell> listWaitForResponsePc = new List<ProtocolCell>();

        /// <summary>
        /// 发送协议
        /// </summary>
        /// <param name="protocol"></param>
        public static void SendProtocol(Protocol protocol)
        {
            // The network send only happens when PushSend accepts the id.
            if (PushSend(protocol.MessageId()))
            {
                NetworkMgr.GetInstance().SendProtocol(protocol);
            }
            else
            {
                Debuger.LogError("Talnenia.Net.NetModule.SendProtocol " + DecToHex(protocol.MessageId()));
            }
        }

        /// <summary>
        /// 收到协议
        /// </summary>
        /// <param name="protocol"></param>
        public static void ReviceProtocol(Protocol protocol)
        {
            PushRecive(protocol.MessageId());
        }

        /// <summary>
        /// 发送队列
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private static bool PushSend(int id)
        {
            if (ProtocolFactory.dicReqRes.ContainsKey(id))
            {
                ProtocolCell pc;
                pc = new ProtocolCell();
                pc.IsNeedRecive = true;
                pc.requestid = id;
                // The id is cast to ushort for display, so only its low 16 bits are shown, e.g.
                // 4097 gives "0x1001".
                pc.srequestid = DecToHex((ushort)id);
                pc.responseid = ProtocolFactory.dicReqRes[id];
                pc.sresponseid = DecToHex((ushort)pc.responseid);
                // waitingTime starts at 0 and is grown by Update, not derived from timeStamp.
                pc.timeStamp = Time.realtimeSinceStartup;
                pc.waitingTime = 0f;
                listWaitForResponsePc.Add(pc);
                listWaitForResponse.Add(pc.responseid);

                return true;
            }

            // A request with no mapped response may be sent but is not tracked.
            if (ProtocolFactory.listRequest.Contains(id))
            {
                return true;
            }

            Debuger.LogError("Talnenia.Net.NetModule.PushSend No " + id);
            return false;
        }

        /// <summary>
        /// 接收队列
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private static bool PushRecive(int id)
        {
            try
            {
                if (listWaitForResponse.Contains(id))
                {
                    // The id list loses its first matching entry, while the scan below from the
                    // end picks the newest cell with that response id; each list shrinks by one
                    // entry.
                    listWaitForResponse.Remove(id);
                    int index = -1;
                    for (int i = listWaitForResponsePc.Count - 1; i >= 0; i--)
                    {
                        ProtocolCell tempPc = listWaitForResponsePc[i];

                        if (tempPc.responseid == id)
                        {
                            index = i;
                            // Replies that took more than one second are logged as warnings, all
                            // others as normal logs.
                            if (tempPc.waitingTime > 1f)
                            {
                                Debuger.LogWarning(new Exception("Talnenia.Net.NetModule.PushRecive OverTime " + tempPc.waitingTime + " Seconds " + tempPc.srequestid + " <-> " + tempPc.sresponseid));
                            }
                            else
                            {
                                Debuger.Log("Talnenia.Net.NetModule.PushRecive " + tempPc.waitingTime + " " + tempPc.srequestid + " <-> " + tempPc.sresponseid);
                            }


                            break;
                        }
                    }
                    if (index != -1)
                    {
                        listWaitForResponsePc.RemoveAt(index);
                    }
                }
                // Any known response id is accepted, whether or not it was awaited.
                if (ProtocolFactory.listResponse.Contains(id))
                {
                    return true;
                }
                if (ProtocolFactory.dicReqRes.ContainsValue(id))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                // After an exception the method falls through to the error log and returns false.
                Debuger.LogWarning(e);
            }
            Debuger.LogError("Talnenia.Net.NetModule.PushRecive No " + DecToHex((ushort)id));
            return false;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public static void Update()
        {
            for (int i = 0; i < listWaitForResponsePc.Count; i++)
            {
                ProtocolCell temp = listWaitForResponsePc[i];
                // Unscaled time is used, so waiting keeps counting while the game time scale is 0.
                // Each element is written back after the change, which keeps it whether
                // ProtocolCell is a struct or a class.
                temp.waitingTime += Time.unscaledDeltaTime;
                listWaitForResponsePc[i] = temp;
            }
        }

        public static string DecToHex(ushort id)
        {
            // Uppercase hex without padding, e.g. 255 gives "0xFF".
            return "0x" + id.ToString("X");
        }
    }
}

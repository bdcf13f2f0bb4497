/*
 * Collects selected client zone events into a capped, timestamped list and turns that list into
 * bytes for transport. BattleCompleteC2R gathers Log entries through OnHandlerEvent and writes
 * them as one extension list. ToBinary and FromBinary convert the whole message with
 * TemplateManager.MessageCodec. Each Log pairs a server time in milliseconds with an event and
 * writes the time before the event. BattleCompleteR2B carries those bytes next to a second byte
 * array, a player identifier and a scene ID, and its ReadExternal reads the fields in exactly the
 * order WriteExternal puts them.
 */
using CommonAI.Zone;
using CommonLang.IO;
using CommonLang.IO.Attribute;
using CommonLang.Protocol;
using HerosCommon.Plugins;
using HerosCommon.Plugins.Skills;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace HerosCommon.BattleMessage
{
    [MessageType(35586)]
    /// <summary>
    /// 回放消息
    /// </summary>
    public class BattleCompleteC2R : IMessage
    {
        #region 属性处理
        /// <summary>
        /// Starts empty for a fresh message; ReadExternal replaces the whole list with the decoded
        /// one rather than appending to it.
        /// </summary>
        public List<Log> Logs = new List<Log>();
        #endregion

        #region IExternalizable 成员

        public void WriteExternal(IOutputStream output)
        {
            output.PutExtList(this.Logs);
        }

        public void ReadExternal(IInputStream input)
        {
            this.Logs = input.GetExtList<Log>();
        }

        #endregion

        #region 全局处理函数
        /// <summary>
        /// Keeps only seven event types and ignores every other event. The cap is checked before
        /// the type test, so once Logs holds 1000 entries every later event is dropped without
        /// notice: with Count at 999 the next accepted event becomes entry 1000, and the one after
        /// that is discarded.
        /// </summary>
        public void OnHandlerEvent(CommonAI.ZoneClient.ZoneLayer layer, CommonAI.Zone.Event evt)
        {
            if (this.Logs.Count < 1000)
            {
                if (evt is CommonAI.ZoneClient.ClientEnterScene)
                {
                    // The timestamp is the layer's server time at the moment the event is handled,
                    // and every branch below takes it the same way.
                    this.Logs.Add(new Log(layer.ServerTimeMS, evt));
                }
                else
                    if (evt is CommonAI.ZoneClient.LockActorEvent)
                    {
                        this.Logs.Add(new Log(layer.ServerTimeMS, evt));
                    }
                    else
                        if (evt is UnitHitEvent)
                        {
                            this.Logs.Add(new Log(layer.ServerTimeMS, evt));
                        }
                        else
                            if (evt is UnitLaunchSkillEvent)
                            {
                                this.Logs.Add(new Log(layer.ServerTimeMS, evt));
                            }
                            else
                                if (evt is AddUnitEvent)
                                {
                                    this.Logs.Add(new Log(layer.ServerTimeMS, evt));
                                }
                                else
                                    if (evt is UnitDeadEvent)
                                    {
                                        this.Logs.Add(new Log(layer.ServerTimeMS, evt));
                                    }
                                    else
                                        if (evt is UnitFieldChangedEvent)
                                        {
                                            this.Logs.Add(new Log(layer.ServerTimeMS, evt));
                                        }
            }
        }
        #endregion

        #region 静态常用函数
        /// <summary>
        /// 消息转化成二进制
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static byte[] ToBinary(BattleCompleteC2R msg)
        {
            // Uses the shared TemplateManager.MessageCodec, which is the same codec FromBinary
            // decodes with.
            return IOUtil.ObjectToBin(TemplateManager.MessageCodec, msg);
        }
        /// <summary>
        /// 二进制发序列化成消息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static BattleCompleteC2R FromBinary(byte[] data)
        {
            return IOUtil.BinToObject<BattleCompleteC2R>(TemplateManager.MessageCodec, data);
        }
        #endregion

        /// <summary>
        /// MessageID is neither written by WriteExternal nor read by ReadExternal, so it does not
        /// travel in the serialized body.
        /// </summary>
        public int MessageID
        {
            get;
            set;
        }

        public class Log : IExternalizable
        {
            /// <summary>
            /// Leaves PassTimeMS at zero and EventData null until ReadExternal fills them.
            /// </summary>
            public Log()
            {

            }
            public Log(long passTimeMS, Event evt)
            {
                this.PassTimeMS = passTimeMS;
                this.EventData = evt;
            }
            public long PassTimeMS;
            public Event EventData;
            #region IExternalizable 成员

            public void WriteExternal(IOutputStream output)
            {
                output.PutS64(this.PassTimeMS);
                output.PutExt(this.EventData);
            }

            public void ReadExternal(IInputStream input)
            {
                this.PassTimeMS = input.GetS64();
                // Because of the as cast, a decoded object that is not an Event leaves EventData
                // null instead of throwing.
                this.EventData = input.GetExtAny() as Event;
            }

            #endregion
        }
    }



    /// <summary>
    /// 回放消息
    /// </summary>
    [MessageType(35587)]
    public class BattleCompleteR2B : IMessage
    {
        /// <summary>
        /// 玩家的名字
        /// </summary>
        public string PlayerUUID;
        /// <summary>
        /// 客户端返回SCENE ID，
        /// </summary>
        public int SceneID;
        /// <summary>
        /// 合格返回的数据多已经转换成二进制
        /// </summary>
        public byte[] BattleCompleteC2R_bin;

        public byte[] HerosUnitData_bin;

        #region IMessage 成员

        public int MessageID
        {
            get;
            set;
        }

        #endregion

        #region IExternalizable 成员

        public void WriteExternal(IOutputStream output)
        {
            output.PutUTF(this.PlayerUUID);
            output.PutS32(this.SceneID);
            // HerosUnitData_bin goes out before BattleCompleteC2R_bin even though it is declared
            // after it. ReadExternal mirrors this order, and swapping either side would put each
            // array into the other's field.
            output.PutBytes(this.HerosUnitData_bin);
            output.PutBytes(this.BattleCompleteC2R_bin);
        }

        public void ReadExternal(IInputStream input)
        {
            this.PlayerUUID = input.GetUTF();
            this.SceneID = input.GetS32();
            this.HerosUnitData_bin = input.GetBytes();
            this.BattleCompleteC2R_bin = input.GetBytes();
        }

        #endregion
    }
}

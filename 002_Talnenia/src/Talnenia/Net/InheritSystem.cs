/*
 * Defines the talent-inheritance message pair and the system that sends the request and relays the
 * answer. SendInheritRequest shows a loading indicator and sends an InheritRequest. When a
 * protocol with id 4937 arrives, HandleInheritResponse hides the indicator and raises
 * OnInheritResponse with the parsed InheritResponse. Subscribers add and remove themselves through
 * the event, and Dispose drops them all.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;

namespace Talnenia.Net
{
    //天赋继承请求包
    [Serializable]
    public class InheritRequest : Protocol
    {
        public short backpackIndex;  //背包索引
        public byte equipIndex;      //装备位

        public InheritRequest()
        {
        }
        public override ushort MessageId()
        {
            return 4936;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            // The slot byte goes out before the backpack short, the reverse of the field
            // declarations; the wire layout follows these writes.
            stream.writeByte(equipIndex);
            stream.writeShort(backpackIndex);

            return stream.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream rStream = new FieldStream(bytes, 0);

            return rStream.currentPos();
        }
    }

    //天赋继承返回包
    [Serializable]
    public class InheritResponse : Protocol
    {
        public byte equipLoc;
        public Message messageTips = new Message();
        /// <summary>
        /// The list is created once and parseBytes appends to it, so parsing twice into one
        /// instance accumulates ids.
        /// </summary>
        public List<int> propertyIdList = new List<int>();       
        public short backpackIndex;

        public InheritResponse()
        {
            Clear();
        }
        public void Clear()
        {
        }

        public override ushort MessageId()
        {
            return 4937;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
            {
                return 0;
            }

            FieldStream rStream = new FieldStream(bytes, 0);

            messageTips.parserBytes(rStream);

            // The payload after the message is read only when Opt() is 0; otherwise equipLoc, the
            // list and backpackIndex keep their defaults.
            if (this.Opt() == 0)
            {
                equipLoc = rStream.readByte();
                // The id count is a single byte, so at most 255 ids follow, each read as an int.
                int arrayLength = rStream.readByte();
                for (int i = 0; i < arrayLength; i++)
                {
                    propertyIdList.Add(rStream.readInt());
                }
                backpackIndex = rStream.readShort();
            }


            return rStream.currentPos();
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }
    }
}

public class InheritSystem : GameSystemBase
{


    public delegate void InheritEventHandler(InheritResponse response);
    private InheritEventHandler mInheritEventHandler;

    /// <summary>
    /// Custom accessors over a private delegate let Dispose clear every subscriber with one
    /// assignment.
    /// </summary>
    public event InheritEventHandler OnInheritResponse
    {
        add { mInheritEventHandler += value; }
        remove { mInheritEventHandler -= value; }
    }
    
    public InheritSystem()
	{
	}
    

    public override void Init()
    {
        base.Init();
    }

    protected override void Dispose()
    {
        mInheritEventHandler = null;
        base.Dispose();
    }

    public void SendInheritRequest(short backpackIndex, byte equipLoc)
    {
        // The indicator shown here is hidden again in HandleInheritResponse.
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        NetModule.SendProtocol(new InheritRequest() { backpackIndex = backpackIndex, equipIndex = equipLoc });
    }

    protected override void HandleOnRecvData(Protocol protocol)
    {
        ushort type = protocol.MessageId();
        if (type == 4937)
        {
            // The as cast gives null if a different protocol type carries this id, and handlers
            // then receive null.
            HandleInheritResponse(protocol as InheritResponse);
        }
    }
    private void HandleInheritResponse(Protocol protocol)
    {
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        if (mInheritEventHandler != null)
        {
            mInheritEventHandler(protocol as InheritResponse);
        }
    }
}

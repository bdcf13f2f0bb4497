using System;
using System.IO;
using System.Text;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests
{
    /// <summary>
    /// Message bodies as the client writes and reads them through FieldStream.
    /// </summary>
    public class MessageTests
    {
        [Fact]
        public void LoginRequestReadsBackFieldForField()
        {
            GameServerLoginRequest request = new GameServerLoginRequest();
            request.logintype = 1;
            request.account = "玩家01";
            request.token = "tok";
            request.clientChannel = -7;
            request.devictType = "pc";
            request.time = "1700000000";
            request.sid = null;
            request.deviceMac = "00:11";
            request.clientRegion = "CHN";
            request.clientVersion = "1.4.0";
            request.serverId = 3;
            request.resid = 1400;

            byte[] body = request.toBytes();

            // A string is a little-endian 16-bit count of UTF-8 bytes, then the bytes.
            int accountBytes = Encoding.UTF8.GetByteCount("玩家01");
            Assert.Equal(1, body[0]);
            Assert.Equal(accountBytes, body[1] | (body[2] << 8));

            FieldStream fs = new FieldStream(body);
            Assert.Equal(1, fs.readByte());
            Assert.Equal("玩家01", fs.readString());
            Assert.Equal("tok", fs.readString());
            Assert.Equal(-7, fs.readInt());
            Assert.Equal("pc", fs.readString());
            Assert.Equal("1700000000", fs.readString());
            Assert.Equal(string.Empty, fs.readString());
            Assert.Equal("00:11", fs.readString());
            Assert.Equal("CHN", fs.readString());
            Assert.Equal("1.4.0", fs.readString());
            Assert.Equal(3, fs.readInt());
            Assert.Equal(1400, fs.readInt());
            Assert.Equal(body.Length, fs.currentPos());
        }

        [Fact]
        public void PrivateChatRequestReadsBackThroughItsParser()
        {
            GlobalChatRequest request = new GlobalChatRequest();
            request.channel = (byte)ChannelType.CHANNEL_PERSONAL;
            request.acceptRoleId = 123456789012L;
            request.chatType = (byte)chatTextType.isText;
            request.chatContent = "你好";
            request.isContainLink = 1;
            request.isContainFace = 0;

            byte[] body = request.toBytes();
            GlobalChatRequest read = new GlobalChatRequest();
            int pos = read.parseBytes(body, 0);

            // The receiver id is there only on the private channel, the link and face flags only
            // for text.
            Assert.Equal(body.Length, pos);
            Assert.Equal((byte)ChannelType.CHANNEL_PERSONAL, read.channel);
            Assert.Equal(123456789012L, read.acceptRoleId);
            Assert.Equal("你好", read.chatContent);
            Assert.Equal(1, read.isContainLink);
            Assert.Equal(0, read.isContainFace);
            Assert.Equal((int)MsgID.CS_ChatMsg, request.MessageId());
        }

        [Fact]
        public void FriendListResponseParsesTheFriends()
        {
            FieldStream server = new FieldStream();
            server.writeShort(50);
            server.writeShort(2);
            server.writeByte(10);
            server.writeByte(4);
            server.writeShort(2);
            WriteFriend(server, 9000000000L, 1, "甲", 1, 30, 2, 12345, 7);
            WriteFriend(server, -5L, 0, "Bob", 3, 1, 0, -1, 0);
            byte[] body = server.toBytes();

            FriendsListResponse response = new FriendsListResponse();
            int read = response.parseBytes(body, 0);

            Assert.Equal(body.Length, read);
            Assert.Equal(50, response.maxCount);
            Assert.Equal(2, response.curCount);
            Assert.Equal(10, response.maxGiftCount);
            Assert.Equal(4, response.leftGiftCount);
            Assert.Equal(2, response.friendListInfo.Count);
            FRIEND_INFO first = response.friendListInfo[0];
            Assert.Equal(9000000000L, first.nRoleId);
            Assert.Equal(1, first.byOnline);
            Assert.Equal("甲", first.strRoleName);
            Assert.Equal(1, first.byProf);
            Assert.Equal(30, first.shLevel);
            Assert.Equal(2, first.shVipLevel);
            Assert.Equal(12345, first.CombatEffect);
            Assert.Equal(7, first.favourValue);
            FRIEND_INFO second = response.friendListInfo[1];
            Assert.Equal(-5L, second.nRoleId);
            Assert.Equal("Bob", second.strRoleName);
            Assert.Equal(-1, second.CombatEffect);
        }

        [Fact]
        public void LoginResponseWithOptionOneCarriesAMessage()
        {
            FieldStream server = new FieldStream();
            server.writeInt(60300097);
            server.writeByte(2);
            server.writeString("a");
            server.writeString("βeta");

            GameServerLoginResponse response = new GameServerLoginResponse();
            response.header.option = 1;
            response.parseBytes(server.toBytes(), 0);

            Assert.False(response.Success);
            Assert.Null(response.name);
            Assert.Equal(60300097, response.message.id);
            Assert.Equal(new string[] { "a", "βeta" }, response.message.strParam);
        }

        [Fact]
        public void ShortBodyMakesParseBytesThrow()
        {
            // The count says 10 bytes of name, only 3 follow: the session's decode catches the
            // exception, logs it and drops the frame.
            byte[] body = new byte[] { 10, 0, (byte)'a', (byte)'b', (byte)'c' };
            GameServerLoginResponse response = new GameServerLoginResponse();
            response.header.option = 0;

            Assert.ThrowsAny<IOException>(() => response.parseBytes(body, 0));
        }

        [Fact]
        public void CloneCopiesTheListsAndTheHeader()
        {
            FieldStream server = new FieldStream();
            server.writeShort(50);
            server.writeShort(1);
            server.writeByte(0);
            server.writeByte(0);
            server.writeShort(1);
            WriteFriend(server, 42L, 1, "x", 1, 1, 0, 0, 0);
            FriendsListResponse response = new FriendsListResponse();
            response.header.option = 3;
            response.parseBytes(server.toBytes(), 0);

            FriendsListResponse copy = response.Clone<FriendsListResponse>();
            response.friendListInfo[0].strRoleName = "changed";
            response.friendListInfo.Clear();
            response.header.option = 0;

            Assert.Single(copy.friendListInfo);
            Assert.Equal("x", copy.friendListInfo[0].strRoleName);
            Assert.Equal(3, copy.Opt());
        }

        private static void WriteFriend(FieldStream s, long id, byte online, string name, byte prof, short level, short vip, int combat, int favour)
        {
            s.writeLong(id);
            s.writeByte(online);
            s.writeByte(0);
            s.writeByte(0);
            s.writeString(name);
            s.writeByte(prof);
            s.writeShort(level);
            s.writeShort(vip);
            s.writeInt(combat);
            s.writeInt(favour);
        }
    }
}

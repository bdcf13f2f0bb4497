/*
 * Checks the add-by-name request. It also checks that each friend list pushed with WriteList
 * replaces the one the friends system returns.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class FriendsTests
    {
        private readonly JobClient mClient;

        public FriendsTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void AddingAFriendByNameSendsTheName()
        {
            JobClient.Sys<FriendsSystem>().RequestAddFriendByName("Ann");
            Assert.Equal("Ann", mClient.Sent(0x1804).readString());
        }
    
        /// <summary>
        /// Writes a friend list reply. The name count appears twice in the header, and each entry
        /// gets id 100 plus its index, its name and fixed filler values.
        /// </summary>
        private static void WriteList(FieldStream s, params string[] names)
        {
            s.writeShort(50);
            s.writeShort((short)names.Length);
            s.writeByte(10);
            s.writeByte(4);
            s.writeShort((short)names.Length);
            for (int i = 0; i < names.Length; i++)
            {
                s.writeLong(100 + i);
                s.writeByte(1);
                s.writeByte(0);
                s.writeByte(0);
                s.writeString(names[i]);
                s.writeByte(1);
                s.writeShort(30);
                s.writeShort(0);
                s.writeInt(1000);
                s.writeInt(0);
            }
        }

        [Fact]
        public void EachFriendListReplacesTheOneTheScreenReads()
        {
            FriendsSystem friends = JobClient.Sys<FriendsSystem>();
            mClient.Push(6145, 0, s => WriteList(s, "Ann", "Bo"));
            Assert.Equal(new[] { "Ann", "Bo" }, friends.getFriendList().ConvertAll(f => f.strRoleName));

            mClient.Push(6145, 0, s => WriteList(s, "Cy"));
            // The earlier list of two is gone, and only one entry remains.
            FRIEND_INFO only = Assert.Single(friends.getFriendList());
            Assert.Equal("Cy", only.strRoleName);
            // Cy is index 0 of its list, so WriteList gave it id 100.
            Assert.Equal(100, only.nRoleId);
        }
    }
}

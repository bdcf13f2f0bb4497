using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class CharacterTests
    {
        private readonly JobClient mClient;

        public CharacterTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void CharacterTitleTagIsClearedByTitleId()
        {
            JobClient.Sys<CharacterSystem>().RequestClearNewTitleTag(31);
            Assert.Equal(31, mClient.Sent(4406).readInt());
        }
    
        [Fact]
        public void AfterTheRoleArrivesAMoneyNotifySetsTheAmountTheScreensRead()
        {
            mClient.Push(4353, 0, s =>
            {
                s.writeLong(9001);
                s.writeString("");
                s.writeString("Hero");
                s.writeByte(1);
                s.writeInt(1);
                s.writeInt(0);
                s.writeInt(100);
                s.writeInt(0);
                s.writeInt(0);
                s.writeInt(60);
                s.writeInt(60);
                s.writeInt(0);
                s.writeByte(0);
                s.writeInt(0);
                s.writeByte(0);
                s.writeByte(0);
                s.writeInt(0);
                s.writeByte(0);
                s.writeByte(0);
            });
            Assert.Equal("Hero", RoleDataManager.getInstance().characterInfo.name);

            int gold = 20100001;
            mClient.Push(4361, 0, s => { s.writeByte(1); s.writeInt(gold); s.writeInt(5000); });
            Assert.Equal(5000, RoleDataManager.getInstance().getItemCount(gold));

            mClient.Push(4361, 0, s => { s.writeByte(1); s.writeInt(gold); s.writeInt(300); });
            Assert.Equal(300, RoleDataManager.getInstance().getItemCount(gold));
        }
    }
}

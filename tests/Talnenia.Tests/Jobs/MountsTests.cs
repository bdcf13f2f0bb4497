/*
 * Checks mount requests and how pushed mount frames update RoleDataManager: the ride and
 * star-break bodies, a skill level raised by an upgrade push, the skill panel keeping its
 * selection when an empty slot is tapped, and the advance level taken from the next colour's row.
 * Each test that reads mount 1 first pushes a list that sets its state, because earlier pushes
 * also write to it.
 */
using System.Collections.Generic;
using CommonUI.Node;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class MountsTests
    {
        private readonly JobClient mClient;

        public MountsTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void RidingSendsTheMount()
        {
            JobClient.Sys<MountsSystem>().RequestRideMount(1001);
            Assert.Equal(1001, mClient.Sent(new MountRideRequest().MessageId()).readInt());
        }

        [Fact]
        public void AStarBreakSendsOnlyTheFragmentsPutIn()
        {
            // The fragment with count 0 is left out of the request. The body holds the mount id, a
            // count of 1, and then only 21100099 with its 2.
            JobClient.Sys<MountsSystem>().RequestBreakMount(1, new Dictionary<int, int> { { 21100099, 2 }, { 20400201, 0 } });
            FieldStream body = mClient.Sent(new MountBreakRequest().MessageId());
            Assert.Equal(1, body.readInt());
            Assert.Equal(1, body.readShort());
            Assert.Equal(21100099, body.readInt());
            Assert.Equal(2, body.readInt());
        }

        [Fact]
        public void ASkillUpgradeRaisesTheMountsSkill()
        {
            // The list: mount 1 at level 2, green, called, no skill levels sent (its skill is at level 1).
            mClient.Push(new MountsListResponse().MessageId(), 0, s =>
            {
                s.writeByte(1);
                s.writeInt(1);
                s.writeShort(2);
                s.writeByte(0);
                s.writeByte(2);
                s.writeByte(0);
                s.writeByte(1);
                s.writeShort(0);
                s.writeByte(0);
            });
            // This level comes from the list push alone. It is the starting point that the upgrade
            // push below has to change.
            Assert.Equal(1, RoleDataManager.getInstance().getMountById(1).getSkillMap()[1001].GetSkillLv());
            mClient.Push(new MountSkillUpgradeResponse().MessageId(), 0, s =>
            {
                // The upgrade names mount 1 and skill 1001 with level 2. The check below reads
                // that level back from the same mount in RoleDataManager.
                s.writeInt(1);
                s.writeInt(1001);
                s.writeShort(2);
                s.writeInt(96143);
                s.writeByte(0);
            });
            Assert.Equal(2, RoleDataManager.getInstance().getMountById(1).getSkillMap()[1001].GetSkillLv());
        }

        [Fact]
        public void ATapOnAnEmptySkillSlotKeepsTheShownSkill()
        {
            // Mount 1, not yet called, has one skill (Whirlwind); slots 2 to 4 hold none.
            mClient.Push(new MountsListResponse().MessageId(), 0, s =>
            {
                s.writeByte(1); s.writeInt(1); s.writeShort(2); s.writeByte(0); s.writeByte(2);
                s.writeByte(0); s.writeByte(0); s.writeShort(0); s.writeByte(0);
            });
            MFUIMountSkillPanel panel = new MFUIMountSkillPanel();
            try
            {
                // Choosing the mount marks slot 1 as selected. Tapping slot 4, which holds no
                // skill, must leave that mark where it is.
                panel.OnClickMount(RoleDataManager.getInstance().getMountById(1));
                DisplayNode slot4 = panel.GetUI("Img_jinengicon4");
                slot4.OnTouchClick(slot4);
                Assert.True(panel.GetUI("Img_xuanzhong1").Visible);
                Assert.False(panel.GetUI("Img_xuanzhong4").Visible);
            }
            finally
            {
                panel.Dispose();
            }
        }

        /// <summary>
        /// In the second case colour 3 has no next row (colour 4), and the expected value is 65536.
        /// </summary>
        [Theory]
        [InlineData(5, 1, 1)]
        [InlineData(2, 3, 65536)]
        public void TheAdvanceLevelComesFromTheNextColoursRow(short level, byte color, int needLv)
        {
            // Mount 1 at that level and colour (mountProm.csv: colour 2 needs level 1; no colour 4).
            mClient.Push(new MountsListResponse().MessageId(), 0, s =>
            {
                s.writeByte(1);
                s.writeInt(1);
                s.writeShort(level);
                s.writeByte(0);
                s.writeByte(color);
                s.writeByte(0);
                s.writeByte(1);
                s.writeShort(0);
                s.writeByte(0);
            });
            Assert.Equal(needLv, RoleDataManager.getInstance().getMountById(1).getAdvanceNeedLv());
        }
    }
}

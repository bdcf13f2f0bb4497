/*
 * Checks the team client against its wire. An apply request carries the team id. A team-info push
 * (0x2817: a count byte, then that many members) fills TeamSystem.teamInfo and makes the player
 * captain when his own entry has type 1. An empty push clears the list. The team panel's notice
 * buttons are checked as well. The collection's JobClient comes in through the constructor; it
 * reads what the client sent and pushes server messages.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class TeamTests
    {
        private readonly JobClient mClient;

        public TeamTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void ApplyingToATeamSendsItsId()
        {
            JobClient.Sys<TeamSystem>().TeamApplyRequest(88);
            Assert.Equal(88, mClient.Sent<TeamApplyRequest>().id);
        }

        /// <summary>
        /// Writes one member as the team-info push lays it out: role id, name, a short of 1, the
        /// type byte, then two bytes of 1.
        /// </summary>
        private static void WriteMember(FieldStream s, long id, string name, byte type)
        {
            s.writeLong(id);
            s.writeString(name);
            s.writeShort(1);
            s.writeByte(type);
            s.writeByte(1);
            s.writeByte(1);
        }

        [Fact]
        public void ATeamInfoLedByThePlayerMakesHimCaptain()
        {
            TeamSystem team = JobClient.Sys<TeamSystem>();
            long self = GameData.Instance.m_Data_CharacterInfo.roleID;
            // Count 2, then the player's own roleID as type 1 ahead of a second member, so the
            // list keeps that order.
            mClient.Push(0x2817, 0, s => { s.writeByte(2); WriteMember(s, self, "Me", 1); WriteMember(s, self + 1, "Bo", 0); });
            Assert.Equal(new[] { "Me", "Bo" }, team.teamInfo.ConvertAll(m => m.roleName));
            Assert.True(team.mTeamLogicPanel.isCaptain);

            // A count of 0 with no members empties the list that the earlier push filled.
            mClient.Push(0x2817, 0, s => s.writeByte(0));
            Assert.Empty(team.teamInfo);
        }

        [Fact]
        public void InviteAndApplyNoticesShowTheirButtonAndCount()
        {
            MFUITeamPanel panel = new MFUITeamPanel();
            // Mark 3 shows only the apply button; mark 1 below shows only the invite button, with
            // the count label at "2".
            panel.ShowApplyMark(3);
            Assert.True(panel.mTeamPrompt.GetUI("Btn_shenqing").Visible);
            Assert.False(panel.mTeamPrompt.GetUI("Btn_yaoqing").Visible);

            panel.ShowApplyMark(1);
            Assert.True(panel.mTeamPrompt.GetUI("Btn_yaoqing").Visible);
            Assert.False(panel.mTeamPrompt.GetUI("Btn_shenqing").Visible);
            Assert.Equal("2", (panel.mTeamPrompt.GetUI("shuliang") as CommonUI.Editor.UI.UELabel).Text);
            panel.Dispose();
        }
    }
}

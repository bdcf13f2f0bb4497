/*
 * Checks two requests of the divine and task systems by their bytes. It also checks a help panel
 * that shows the help-info reply delivered after the panel asks for it.
 */
using CommonUI.Editor.UI;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Rows 39 and 42: a divination draw, its friends' help, and accepting a task.</summary>
    [Collection(JobSystems.Collection)]
    public class DivineTaskTests
    {
        [Fact]
        public void TenDiamondDrawSendsItsKind()
        {
            // The ten-diamond kind goes out as a single byte, 3.
            JobSystems.System<DivineSystem>().RequestDivine(kDivineType.kDivineDiamondTen);
            Assert.Equal(new byte[] { 3 }, JobSystems.SentBytes(GameProtocol.DIVINE_REQUEST));
        }

        [Fact]
        public void TheHelpPanelShowsTheFriendsWhoHelpedAgainstTheLimit()
        {
            MFUIDivineInviteFriend panel = new MFUIDivineInviteFriend();
            try
            {
                // Creating the panel sends the help-info request, and it is read off here before
                // its reply is delivered.
                JobSystems.Sent(GameProtocol.DIVINE_HELP_INFO_REQUEST);
                // One friend helped (id, name, level, favour); the role has asked.
                JobSystems.Deliver(GameProtocol.DIVINE_HELP_INFO_RESPONSE, fs =>
                {
                    fs.writeInt(1);
                    fs.writeLong(7);
                    fs.writeString("Bobby");
                    fs.writeInt(3);
                    fs.writeInt(0);
                    fs.writeByte(1);
                });
                // The limit is interact.csv 61000001 interactBackNum.
                Assert.Equal("1/5", ((UELabel)panel.GetUI("tXT_cishu")).Text);
                // The helper's name appears in the list of friends who answered.
                Assert.Equal("Bobby", ((UELabel)panel.GetUI("Scp_youfankui").GetUI("Txt_name")).Text);
            }
            finally
            {
                panel.UnInit();
                panel.Dispose();
            }
        }

        [Fact]
        public void AcceptingATaskSendsItsId()
        {
            // The task id goes out as one int.
            JobSystems.System<TaskSystem>().SendAcceptTaskRequest(10101);
            Assert.Equal(10101, JobSystems.Sent(5636).readInt());
        }
    }
}

using CommonUI.Editor.UI;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Start
{
    /// <summary>
    /// The server list the player picks from after logging in (MFUIUserServerPanel and its rows),
    /// built from GameLogic's server list as the passport's answer fills it.
    /// </summary>
    [Collection(Jobs.JobSystems.Collection)]
    public class ServerListTests
    {
        /// <summary>
        /// A new server under maintenance (state 7: the grey icon with the new-server tag) is refused
        /// as state 3 is: pressing its row leaves the picked server as it was.
        /// </summary>
        [Fact]
        public void ANewServerUnderMaintenanceIsRefused()
        {
            Jobs.JobSystems.Start();
            ServerListResponse saved = GameLogic.m_ServerListResponse;
            GameLogic.m_ServerListResponse = new ServerListResponse();
            ServerInfo server = new ServerInfo();
            server.id = 12005;
            server.name = "New";
            server.state = 7;
            GameLogic.m_ServerListResponse.RecommendServer.Add(server);
            int picked = GameData.Instance.m_Data_LoginInfo.m_serverID;
            MFUIUserServerPanel panel = new MFUIUserServerPanel();
            try
            {
                UETextButton enter = (UETextButton)panel.GetUI("huobaotuijian").GetUI("btn_xuanqu");
                enter.OnTouchClick(enter);

                Assert.Equal(picked, GameData.Instance.m_Data_LoginInfo.m_serverID);
            }
            finally
            {
                panel.Dispose();
                GameLogic.m_ServerListResponse = saved;
            }
        }
    }
}

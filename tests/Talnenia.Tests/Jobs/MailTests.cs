/*
 * Checks mail sending on the shared client: the three strings of the request in order, the option
 * byte deciding whether the close callback runs, a long subject shortened only on screen, and
 * NetModule holding the request until its response arrives.
 */
using CommonUI.Editor.UI;
using CommonUI.Events;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class MailTests
    {
        private readonly JobClient mClient;

        public MailTests(JobClient client)
        {
            mClient = client;
        }

        /// <summary>
        /// Writes a response body of one int and one byte, both zero. Every 8723 push in these
        /// tests uses it.
        /// </summary>
        internal static void WriteMessage(FieldStream s)
        {
            s.writeInt(0);
            s.writeByte(0);
        }

        [Fact]
        public void SendingAMailWritesItsFieldsAndOnlyOptZeroClosesTheWritePanel()
        {
            MailSystem mail = JobClient.Sys<MailSystem>();
            int closed = 0;
            // The callback counts its calls, so a failed response and a successful one can be told
            // apart.
            mail.OnSendMail = () => closed++;

            mail.SendMailRequest("Bob", "hi", "see you");
            FieldStream sent = mClient.Sent(8722);
            Assert.Equal("Bob", sent.readString());
            Assert.Equal("hi", sent.readString());
            Assert.Equal("see you", sent.readString());

            // Option 1 leaves closed at 0. Option 0 then raises it to 1, so only a success runs
            // OnSendMail.
            mClient.Push(8723, 1, WriteMessage);
            Assert.Equal(0, closed);
            mClient.Push(8723, 0, WriteMessage);
            Assert.Equal(1, closed);
        }

        [Fact]
        public void ALongSubjectIsShownShortAndSentWhole()
        {
            MFUIWriteMailPanel panel = new MFUIWriteMailPanel();
            try
            {
                ((UETextInput)panel.GetUI("yj_ipt_sjr")).Text = "Bobby";
                UETextInput theme = (UETextInput)panel.GetUI("yj_ipt_zt");
                // The field then shows the first ten characters plus "...", but the request sends
                // the whole subject.
                theme.FinishInput("Meet at the gate");
                Assert.Equal("Meet at th...", theme.Text);
                panel.GetUI("yj_btn_fs").TouchClick(new MFTouch());
                FieldStream sent = mClient.Sent(8722);
                Assert.Equal("Bobby", sent.readString());
                Assert.Equal("Meet at the gate", sent.readString());
            }
            finally
            {
                panel.Dispose();
            }
        }
    
        [Fact]
        public void ASentRequestWaitsForItsResponseUntilItArrives()
        {
            JobClient.Sys<MailSystem>().SendMailRequest("Bob", "a", "b");
            mClient.Sent(8722);
            // After the send there is exactly one waiting entry for response 8723. The push below
            // must remove it.
            Assert.Equal(1, NetModule.listWaitForResponsePc.FindAll(p => p.responseid == 8723).Count);

            mClient.Push(8723, 0, WriteMessage);
            Assert.Empty(NetModule.listWaitForResponsePc.FindAll(p => p.responseid == 8723));
        }
    }
}

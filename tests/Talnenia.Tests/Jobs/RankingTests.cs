/*
 * Checks three things about the ranking system: the byte order of the list request, that worship
 * reaches its handler only on a code 0 reply, and that the tips panel fills its labels from an
 * answer arriving after it opened.
 */
using CommonUI.Editor.UI;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 40: ranking lists and worship.</summary>
    [Collection(JobSystems.Collection)]
    public class RankingTests
    {
        [Fact]
        public void ListRequestPutsTheRangeBeforeTheType()
        {
            // Type 2 and range 1 are passed in that order, yet the body carries 1 first and then
            // 2.
            JobSystems.System<RankingListSystem>().RequestRankingList(2, 1);
            FieldStream body = JobSystems.Sent(13568);
            Assert.Equal(1, body.readByte());
            Assert.Equal(2, body.readByte());
        }

        [Fact]
        public void WorshipCountsOnlyWhenTheServerAgrees()
        {
            RankingListSystem sys = JobSystems.System<RankingListSystem>();
            WorshipGodResponse seen = null;
            // Held in a local so finally can remove the same delegate and it does not outlive the
            // test.
            RankingListSystem.OnEnterWorshipEventHandler h = r => seen = r;
            sys.OnEnterWorshipHandler += h;
            try
            {
                sys.RequestWorshipGod(77L);
                Assert.Equal(77L, JobSystems.Sent(13570).readLong());
                // Already worshipped today: refused, the list is not told.
                JobSystems.Deliver(13571, 1, fs => { fs.writeInt(90001); fs.writeByte(0); });
                Assert.Null(seen);
                // The first int of the code 0 reply, 12, becomes the response's popularity.
                JobSystems.Deliver(13571, 0, fs => { fs.writeInt(12); fs.writeByte(0); fs.writeLong(77L); fs.writeInt(90001); fs.writeByte(0); });
                Assert.Equal(12, seen.popularity);
            }
            finally
            {
                sys.OnEnterWorshipHandler -= h;
            }
        }

        [Fact]
        public void LoadingHintDrawsTheTipsAnswerWhenItArrives()
        {
            // The first loading hint holds no answer yet; the answer to its request comes after it opened.
            JobSystems.System<RankingListSystem>().rankingTispresponse = null;
            MFUIRankingTipsPanel panel = new MFUIRankingTipsPanel();
            try
            {
                // Opening the panel with no stored answer makes it send 13576. The answer 13577
                // then fills the first place's labels with the name and with the number as text.
                JobSystems.Sent(13576);
                JobSystems.Deliver(13577, fs => { fs.writeByte(1); fs.writeByte(1); fs.writeString("Alice"); fs.writeInt(3); });
                Assert.Equal("Alice", ((UELabel)panel.GetUI("Cvs_1st").GetUI("Txt_neirong2")).Text);
                Assert.Equal("3", ((UELabel)panel.GetUI("Cvs_1st").GetUI("Txt_neirong3")).Text);
            }
            finally
            {
                panel.Dispose();
            }
        }
    }
}

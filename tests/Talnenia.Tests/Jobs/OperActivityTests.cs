using CommonUI.Editor.UI;
using CommonUI.Events;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>Row 38: events and gift codes; the meal event.</summary>
    [Collection(JobSystems.Collection)]
    public class OperActivityTests
    {
        [Fact]
        public void GiftCodeGoesOutAsTyped()
        {
            JobSystems.System<OperActivitySystem>().RequestCDKeytOper(5, "AB12-CD34");
            Assert.Equal("AB12-CD34", JobSystems.Sent(13872).readString());
        }

        [Fact]
        public void TheMealIsEatenOnceThenItsButtonIsDisabled()
        {
            MFUIEatOper panel = new MFUIEatOper();
            try
            {
                // The meal's page (act 3, style 3): its picture, Eat on (btnState 1).
                OperActivityInfoResponse info = (OperActivityInfoResponse)JobSystems.Deliver(13861, fs =>
                {
                    fs.writeInt(3); fs.writeString("meal"); fs.writeByte(3); fs.writeByte(1);
                });
                panel.Show(info, info.actBianhao);
                UETextButton eat = (UETextButton)panel.GetUI("btn_lingjiang");
                Assert.True(eat.Enable);
                eat.TouchClick(new MFTouch());
                Assert.Equal(3, JobSystems.Sent(13864).readInt());
                // Eaten: 'Meal eaten: the reward is in the bag.', act 3, hint dot 0.
                JobSystems.Deliver(13865, fs => { fs.writeInt(98043); fs.writeByte(0); fs.writeInt(3); fs.writeByte(0); });
                Assert.False(eat.Enable);
            }
            finally
            {
                panel.Dispose();
            }
        }
    }
}

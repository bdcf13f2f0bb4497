/*
 * Forge tests. One checks the compound request's fields; the other calls the panel's private
 * SetStar method by reflection, twice on one frame, to show that stars beyond the count stay unlit
 * even when the template is a lit copy.
 */
using System.Collections.Generic;
using System.Reflection;
using CommonUI.Editor.UI;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class ForgeTests
    {
        private readonly JobClient mClient;

        public ForgeTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void CompoundingSendsSlotChoiceAndPlace()
        {
            // Arguments 4, 2 and 6 go out as a short, a byte and a short.
            JobClient.Sys<InventorySystem>().SendCompoundItemRequest(4, 2, 6);
            FieldStream sent = mClient.Sent(4946);
            Assert.Equal(4, sent.readShort());
            Assert.Equal(2, sent.readByte());
            Assert.Equal(6, sent.readShort());
        }

        [Fact]
        public void ForgePanelStarsPastTheCountStayUnlitWhenALitStarIsTheTemplate()
        {
            // As SetPackItem does: the frame's first star is the template, which is a lit clone
            // once the stars were drawn before.
            MethodInfo setStar = typeof(MuGame.MFUIEquipForgePanel).GetMethod("SetStar", BindingFlags.NonPublic | BindingFlags.Instance);
            MuGame.MFUIEquipForgePanel panel = new MuGame.MFUIEquipForgePanel();
            UECanvas frame = new UECanvas();
            UECanvas star = new UECanvas();
            star.Name = "Cvs_xing1";
            UECanvas lit = new UECanvas();
            lit.Name = "Img_xing1";
            // The template starts unlit, and the first call has to light it.
            lit.Visible = false;
            star.AddChild(lit);
            frame.AddChild(star);
            // The first call draws 3 stars, all lit, so the template ends up lit.
            setStar.Invoke(panel, new object[] { frame, star, 3, 3 });
            // The second call passes the now-lit first star as the template with a count of 1 of
            // 3. Only child 0 may stay lit, and the frame is still expected to hold three stars.
            setStar.Invoke(panel, new object[] { frame, frame.GetUI("Cvs_xing1"), 1, 3 });
            Assert.Equal(3, frame.NumChildren);
            Assert.True(frame.GetChildAt(0).GetUI("Img_xing1").Visible);
            Assert.False(frame.GetChildAt(1).GetUI("Img_xing1").Visible);
            Assert.False(frame.GetChildAt(2).GetUI("Img_xing1").Visible);
        }
    }
}

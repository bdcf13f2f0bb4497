/*
 * Checks the refine request's byte layout and the refine cost lists built from the equipment star
 * data, using the JobClient fixture shared by the Jobs collection.
 */
using System.Collections.Generic;
using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    [Collection("Jobs")]
    public class RefineTests
    {
        private readonly JobClient mClient;

        public RefineTests(JobClient client)
        {
            mClient = client;
        }

        [Fact]
        public void RefiningSendsSlotAndLockedProperties()
        {
            // Slot 2 with two locked properties. The body holds the slot byte, then a byte equal
            // to the list's two entries, then each property as an int.
            JobClient.Sys<SophisticationSystem>().SendSophonRequest(2, new List<int> { 11, 12 }, 1);
            FieldStream sent = mClient.Sent((ushort)ID.eMSG_SOPHON_REQUEST);
            Assert.Equal(2, sent.readByte());
            Assert.Equal(2, sent.readByte());
            Assert.Equal(11, sent.readInt());
            Assert.Equal(12, sent.readInt());
        }

        [Fact]
        public void ALockedLineAddsTheLockCostToTheRefine()
        {
            EquipStarCsv star = ItemManager.getInstance.equipStarMap[1];
            // init fills equipBaptizeCostList, which every assert below reads.
            star.init();
            Assert.Equal(2, star.equipBaptizeCostList.Count);
            Assert.Equal(10, star.equipBaptizeCostList[1][20100002]);
            Assert.Equal(star.equipBaptizeCostList[0][20400001], star.equipBaptizeCostList[1][20400001]);
        }
    }
}

using Talnenia.Net;
using Xunit;

namespace Talnenia.Tests.Jobs
{
    /// <summary>
    /// Row 31: recharge. There is no pay SDK here, so SDKManager (the no-SDK manager the logo
    /// makes when the native one is absent) reports no pay activity and nothing is paid.
    /// </summary>
    [Collection(JobSystems.Collection)]
    public class RechargeTests
    {
        /// <summary>The no-SDK manager, noting whether the pay screen was asked for.</summary>
        private class NoPaySdk : SDKManager
        {
            public bool PayOpened;

            public override void OpenSDKPayUI(int money, string orderId, string extension)
            {
                PayOpened = true;
            }
        }

        [Fact]
        public void RechargeAsksForPayParametersButNoSdkMeansNoPayment()
        {
            NoPaySdk sdk = new NoPaySdk();
            PurchaseSystem sys = JobSystems.System<PurchaseSystem>();
            sys.SendPurchaseRequest(6);
            FieldStream body = JobSystems.Sent(ProtocolID.PURCHASE_PARM_REQ);
            Assert.Equal(0, body.readInt());
            Assert.Equal(6, body.readInt());

            JobSystems.Deliver(ProtocolID.PURCHASE_PARM_RSP, fs => { fs.writeString("order=1"); fs.writeInt(600); fs.writeString("http://127.0.0.1/pay"); });
            Assert.False(sdk.hasPaySDKActivity());
            Assert.False(sdk.PayOpened);
        }

    }
}

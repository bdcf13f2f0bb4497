/*
 * Runs the in-app purchase exchange with the server. SendPurchaseRequest shows a loading indicator
 * and sends the package id. On success, the server's parameter response hides the indicator and
 * passes the amount, payment parameters and return URL to the payment SDK. On failure it shows the
 * server's message instead. A successful receipt response finishes the matching transaction in the
 * native SDK.
 */
using Talnenia.Net;

public class PurchaseSystem : GameSystemBase
{   
    public PurchaseSystem()
    {
    }

    public override void Init()
    {
        base.Init();
    }

	public void SendPurchaseRequest(int packageId) {

        //显示菊花过几秒联网
        MFUIAlertManager.ShowLoadings(true, false, 10.0f, null);

        Talnenia.Net.PurchaseParmRequest info = new Talnenia.Net.PurchaseParmRequest();
        info.packageId = packageId;
        NetModule.SendProtocol(info);
    }

	protected override void HandleOnRecvData(Protocol protocol) {

		// Message ids other than these two are ignored here.
		switch (protocol .MessageId())
        {
            //主动购买
            case ProtocolID.PURCHASE_PARM_RSP:
                {
                    //取消菊花
                    MFUIAlertManager.ShowLoadings(false, false, 10.0f, null);

                    Talnenia.Net.PurchaseParmResponse parmRsp = protocol as Talnenia.Net.PurchaseParmResponse;
                    if (protocol.Opt() == 0)
                    {
                        // If no payment SDK activity is present, a successful response does
                        // nothing more.
                        if (SDKManager.getInstance().hasPaySDKActivity())
                        {
                            //打开支付界面
                            SDKManager.getInstance().OpenSDKPayUI(parmRsp.money, parmRsp.purchaseParams, parmRsp.returnUrl);
                        }
                    }
                    else
                    {
                        // Shows the player the failure message parsed into the response.
                        HerosPrompt.Prompt(parmRsp.message, null, null, false);
                    }
                    break;
                }

            //购买结果
            case ProtocolID.TRANSACTION_RECEIPT_RSP:
                {
                    if (protocol.Opt() == 0)
                    {
                        Talnenia.Net.TransactionReceiptResponse transRsp = protocol as Talnenia.Net.TransactionReceiptResponse;
                        // Finishes the transaction whose id the server sent back; a receipt
                        // response without success leaves the transaction unfinished.
                        UnityNativeSdk.Instance.FinishTransactionById(transRsp.transactionId);
                    }
                    break;
                }
        }
    }

    protected override void Dispose()
    {
        base.Dispose();
    }
}

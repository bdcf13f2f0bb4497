/*
 * Sends record requests to the server and dispatches record responses by message id. A detail
 * response is stored in mRecordDetailResponse before the detail panel is opened, because that
 * panel reads the field while it is built. A failed detail response shows its message instead.
 * Info responses go to the OnRecordInfo delegate if one is set, and share responses show their
 * message text.
 */
using Talnenia.Net;

    public class RecordSystem : GameSystemBase
    {
        public delegate void RecordInfo(RecordInfoResponse info);

        /// <summary>
        /// Only one subscriber is kept if it is set with "=", since the delegate is then replaced.
        /// </summary>
        public RecordInfo OnRecordInfo;

        public bool IsBalance { get; set; }

        public RecordDetailResponse mRecordDetailResponse = null;

        public override void Init()
        {
            base.Init();
        }
        protected override void Dispose()
        {
            if (OnRecordInfo != null)
            {
                OnRecordInfo = null;
            }
            mRecordDetailResponse = null;
            base.Dispose();
        }
        protected override void HandleOnRecvData(Protocol protocol)
        {            
            switch (protocol.MessageId())
            {
                case 10039:
                    HandleRecordInfoResponse(protocol);
                    break;
                case 10049:
                    HandleRecordShareResponse(protocol);
                    break;
                case 10041:
                    HandleRecordDetailResponse(protocol);
                    break;
                // Id 10051 is matched but has no handling.
                case 10051:
                    break;

            }
        }
        public void RecordInfoRequest()
        {
            RecordInfoRequest protocol = new RecordInfoRequest();
            NetModule.SendProtocol(protocol);
        }
        public void RecordBalanceRequest(long playerId,long reportId)
        {
            NetModule.SendProtocol(new RecordBalanceRequest()
            {
                playerId=playerId,
                reportId=reportId
            });
        }
        public void RecordDetailRequest(long playerId, long reportId)
        {
            NetModule.SendProtocol(new RecordDetailRequest()
            {
                playerId = playerId,
                reportId = reportId
            });
        }
        public void RecordShareRequest(long playerId,long reportId)
        {
            NetModule.SendProtocol(new RecordShareRequest()
            {
                playerId=playerId,
                reportId=reportId
            });
        }
        private void HandleRecordInfoResponse(Protocol protocol)
        {
            RecordInfoResponse recordInfoResponse = (RecordInfoResponse)protocol;
            if (OnRecordInfo != null)
            {
                OnRecordInfo(recordInfoResponse);
            }
        }
        private void HandleRecordShareResponse(Protocol protocol)
        {
            RecordShareResponse recordShareResponse = (RecordShareResponse)protocol;
            MFUIAlertManager.Instance.ShowNotifyView(recordShareResponse.message, 1);
        }

        private void HandleRecordDetailResponse(Protocol protocol)
        {
            // The response is stored even on failure, so a later panel open would read this failed
            // response.
            mRecordDetailResponse=(RecordDetailResponse)protocol;
            if (protocol.Success == true)
            {
                MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_RecordDetailPanel);
            }
            else
            {
                MFUIAlertManager.Instance.ShowNotifyView(mRecordDetailResponse.Message, 1);
            }
        }
        private void HandleRecordBalanceResponse(Protocol protocol)
        {
        }
    }

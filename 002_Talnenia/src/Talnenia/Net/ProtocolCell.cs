namespace Talnenia.Net
{
    /// <summary>
    /// A request waiting for its response in NetModule: the two ids (and their hex forms for the
    /// log), when it was sent and how long it has waited so far.
    /// </summary>
    public class ProtocolCell
    {
        public bool IsNeedRecive;
        public int requestid;
        public string srequestid;
        public int responseid;
        public string sresponseid;
        /// <summary>Time.realtimeSinceStartup when sent.</summary>
        public float timeStamp;
        /// <summary>Seconds waited, advanced by NetModule.Update.</summary>
        public float waitingTime;
    }
}

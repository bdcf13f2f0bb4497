/*
 * Builds typed version-check data from PassportVersionUpdateBack. Status and IsUpdate are parsed
 * to ints, and the four time strings become seconds since the Unix epoch. The other strings are
 * copied as they are, including nulls.
 */
using System;

public class VersionUpdateModel
{
    public int mStatus;
    public int mIsUpdate;
    public double mSysStartTime;
    public double mStartTime;
    public double mSysEndTime;
    public double mEndTime;

    public string mMessage = string.Empty;
    public string mUpdateVersionUrl = string.Empty;
    public string mUpdateurl = string.Empty;
    public string mSysState = string.Empty;
    public string mSrvstate = string.Empty;
    public string mSysContent = string.Empty;
    public string mContent = string.Empty;
    public string mReSckeck = string.Empty;
    public string mReStype = string.Empty;
    public string mAppadCheck = string.Empty;
    public string mControl_Key = string.Empty;
    public string mIfHd = string.Empty;
    public string mIfCg = string.Empty;
    public string mIfLead = string.Empty;

    public VersionUpdateModel(PassportVersionUpdateBack pvb)
    {
        // TryParse leaves 0 when the text is null or not numeric.
        int.TryParse(pvb.Status, out mStatus);
        int.TryParse(pvb.IsUpdate, out mIsUpdate);
        this.mMessage = pvb.Message;
        mUpdateVersionUrl = pvb.UpdateVersionUrl;
        mUpdateurl = pvb.Updateurl;
        mSysState = pvb.SysNoticeState;
        mSrvstate = pvb.Srvstate;
        mSysStartTime = GetSecondsByString(pvb.SysStartTime);
        mStartTime = GetSecondsByString(pvb.StartTime);
        mSysEndTime = GetSecondsByString(pvb.SysEndTime);
        mEndTime = GetSecondsByString(pvb.EndTime);
        mSysContent = pvb.SysContent;
        mContent = pvb.Content;
        mReSckeck = pvb.ReSckeck;
        mReStype = pvb.ReStype;
        mAppadCheck = pvb.AppadCheck;
        mControl_Key = pvb.Control_Key;
        mIfHd = pvb.IfHd;
        mIfCg = pvb.IfCg;
        mIfLead = pvb.IfLead;

    }

    /// <summary>
    /// Parses the text with the current culture and subtracts the epoch without any time-zone
    /// change. A time one day after the epoch gives 86400. A null string gives DateTime.MinValue,
    /// which is a large negative number of seconds. Text that is not a date throws FormatException
    /// out of the constructor.
    /// </summary>
    private double GetSecondsByString(string strtime)
    {
        DateTime dt = Convert.ToDateTime(strtime);
        DateTime dt1970 = new DateTime(1970, 1, 1);
        TimeSpan span = dt.Subtract(dt1970);
        double totalSec = span.TotalSeconds;
        return totalSec;
    }
}

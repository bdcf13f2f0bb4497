/*
 * Detects when Unity's real-time clock runs ahead of the system clock by more than 15 seconds,
 * then prompts the player (pausing a battle first) and reports the mismatch to the server. Init
 * sets both baselines, and each detection resets them, so each check measures from the last one.
 */
using CommonLang;

using Talnenia.Net;

public class GameTickCheckSystem : GameSystemBase {

    private const int CHECK_NOTIFY_INTERVAL = 10;
    private const int CHECK_MAX = 100;

    private float mRealtime = 0;
    private long mCurrentTimeMS = 0;

    private int checkCount = 0;

    public override void Init() {
        mRealtime = UnityEngine.Time.realtimeSinceStartup;
        mCurrentTimeMS = CommonLang.CUtils.CurrentTimeMS;
    }

    private void AlertOnOk(MFUIAlertViewNew sender) {
    }

	protected override void Update ()
	{
        //TICK CHECK为“-407”时不检查时间
        if (GameDebug.TICK_CHECK != null && int.Parse(GameDebug.TICK_CHECK) == -407) {
            return;
        }

        int currentTimeSpan = System.Convert.ToInt32(UnityEngine.Time.realtimeSinceStartup - mRealtime);
        // The cast applies to the millisecond difference before dividing, giving whole seconds;
        // for example, realtime +40 s against +20000 ms gives 40 − 20 = 20, which exceeds 15.
        int tickTimeSpan = (int)(CommonLang.CUtils.CurrentTimeMS - mCurrentTimeMS) / 1000;

        if ((currentTimeSpan - tickTimeSpan) > 15) {

            if (RegionAPI.IsBattle()) {
                BattleAPI.BattlePause(true);

                HerosPrompt.Prompt(new Message(60300202, null), AlertOnOk);
            }
            else {
                HerosPrompt.Prompt(new Message(60300202, null), null);
            }

            mRealtime = UnityEngine.Time.realtimeSinceStartup;
            mCurrentTimeMS = CommonLang.CUtils.CurrentTimeMS;

            //通知服务器时间检查
            //1.共检查CHECK_MAX 次（100次），每10次发送1次，则最多发送10次
            //2.不检查已关闭
            if (checkCount < CHECK_MAX && (checkCount % CHECK_NOTIFY_INTERVAL == 0)) {
                NetModule.SendProtocol(new GameTickCheckNotify() { checkCount = checkCount, region = RegionAPI.IsBattle() ? 1 : 0 });
            }
            checkCount++;
        }
	}
}

/*
 * Throttles repeated actions by key. putKey stores a key with its delay in milliseconds and
 * reports whether that key is still inside an earlier delay, optionally showing a countdown tip.
 * Every check first purges expired keys from the shared map. A single lazily created instance is
 * reachable through Instance until dispose clears it and drops it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



public class MFClickDelay
{
	static MFClickDelay instance = null;
	private class ClickDelayData
	{
		public int delayTime;
		public double lastTime;
		public ClickDelayData()
		{

		}
	}

	Dictionary<string, ClickDelayData> casheMap;

	public MFClickDelay()
	{
		casheMap = new Dictionary<string, ClickDelayData> ();
	}

	// 檢查是否 Key 存在casheMap集合裡
	bool checkKeyExist(string keyStr)
	{
		// 取得從1970/1/1 00:00:00 經過到現在的時間(毫秒)
		double currentTime = (DateTime.Now.Subtract (DateTime.Parse ("1970-1-1"))).TotalMilliseconds;
		List<string> list = new List<string> (casheMap.Keys);
		foreach (string key in list) {
			ClickDelayData tempData = casheMap[key];
			// 清除過期的Key
			if(tempData.lastTime + tempData.delayTime < currentTime) {
				casheMap.Remove(key);
			}
		}
		// 檢查是否Key已經存在
		if(casheMap.ContainsKey(keyStr)) {
			return true;
		}
		return false;
	}

	// put key to dic then return key exited bool
	public bool putKey(string keyStr, int delayTime = 100, bool isShowTip = false)
	{
		ClickDelayData data = null;
		if(checkKeyExist(keyStr)) {
			data = casheMap[keyStr];
			// Remaining wait is rounded up to whole seconds: stored at 0 with 100 ms, a call at 50
			// gives ceil(50 / 1000) = 1.
			int countDown = (int)System.Math.Ceiling((data.delayTime + data.lastTime - (DateTime.Now.Subtract (DateTime.Parse ("1970-1-1"))).TotalMilliseconds) / 1000d);
			if(isShowTip) {
				MFUIAlertManager.Instance.ShowNotifyView(string.Format(TextConstant.GetValue(TextConstantName.DEALY_TIME_TIPS),countDown), 2f, null);
			}
			return true;
		} else {
			data = new ClickDelayData();
			data.delayTime = delayTime;
			// 記錄時間(毫秒)
			data.lastTime = (DateTime.Now.Subtract (DateTime.Parse ("1970-1-1"))).TotalMilliseconds;
			casheMap.Add(keyStr, data);
		}
		return false;
	}

	public void clear() {
		casheMap.Clear ();
	}

	public static MFClickDelay Instance {
		get {
			if(instance == null) {
				instance = new MFClickDelay();
			}
			return instance;
		}
	}

	public static void dispose() {
		if (instance != null) {
			instance.clear();
			instance = null;
		}

	}
}

/*
 * Reports the Android device's time since boot, in whole seconds, via a singleton.
 */
using UnityEngine;

public class TimerManager : Singleton<TimerManager> {
	public long UpTime {
		get {
			AndroidJavaClass clock = new AndroidJavaClass("android.os.SystemClock");
			// elapsedRealtime is in milliseconds, so 125600 ms becomes 125.6 and rounds to 126.
			return Mathf.RoundToInt (clock.CallStatic<long> ("elapsedRealtime") * 0.001f);
		}
	}
}

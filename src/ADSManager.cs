/*
 * Wraps Unity Ads: Start initializes the service, ShowInterstitial shows the "video" placement
 * only on every tenth call that finds it ready, and ShowRewardedVideo shows "rewardedVideo"
 * whenever it is ready. In both, the caller's onFinished runs only when the ad result is Finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using System;

public class ADSManager : Singleton<ADSManager> {

	#region VARIABLES

	private const string gameId="YOUR_GAME_ID";

	#endregion


	#region FUNCTIONS
	/// <summary>
	/// Counts ShowInterstitial calls since the last shown interstitial, so at least ten calls pass
	/// between ads.
	/// </summary>
	private int itt;

	void Start(){
		Advertisement.Initialize (gameId);
		Advertisement.IsReady("video");
		Advertisement.IsReady("rewardedVideo");
	}

	public void CheckConnection(Action<bool>result){
		StartCoroutine (CheckConnectionCoroutine (result));
	}

	IEnumerator CheckConnectionCoroutine(Action<bool>result){
		WWW www = new WWW ("google.com");

		yield return www;
		// Reports true when the request completed with no error.
		result.Invoke (www.error == null);
		www.Dispose ();
		yield return null;
	}


	/// <summary>
	/// When no ad is shown, onFinished runs at once, so callers continue either way.
	/// </summary>
	public void ShowInterstitial(Action onFinished=null){
		itt++;
	
		if (Advertisement.IsReady ("video")&&itt>=10) {
			ShowOptions options = new ShowOptions ();

			options.resultCallback = (ShowResult result) => { 
				if (result == ShowResult.Finished&&onFinished!=null)
					onFinished();
			};


			Advertisement.Show ("video",options);

			Advertisement.IsReady ("video");
			itt = 0;
		} else if (onFinished != null)
			onFinished ();
	}


	/// <summary>
	/// If the placement is not ready, neither callback runs; onStart runs right after Show is
	/// requested.
	/// </summary>
	public void ShowRewardedVideo(Action onFinished,Action onStart=null){
		if (Advertisement.IsReady ("rewardedVideo")) {
			ShowOptions options = new ShowOptions ();

			options.resultCallback = (ShowResult result) => { 
				if (result == ShowResult.Finished&&onFinished!=null)
					onFinished();
			};


			Advertisement.Show ("rewardedVideo",options);

			Advertisement.IsReady ("rewardedVideo");
			if(onStart!=null)
				onStart();

		} 
	}
	#endregion
}

using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Rewarded video for GeneralScr (same object): loads a video at Start, shows it on ShowAd,
/// counts the rewards it earns and loads the next video after one closes.
/// </summary>
public class AdmobMediator : MonoBehaviour {

	public string RewardVideoId = "YOUR_REWARDED_AD_UNIT_ID";

	RewardBasedVideoAd RewardVideo;
	int Rewards;// earned rewards not yet paid

	void Start () {
		RewardVideo = RewardBasedVideoAd.Instance;
		RewardVideo.OnAdRewarded += HandleAdRewarded;
		RewardVideo.OnAdClosed += HandleAdClosed;
		RequestVideo();
	}

	void RequestVideo() {
		AdRequest _request = new AdRequest.Builder().Build();
		RewardVideo.LoadAd(_request, RewardVideoId);
	}

	public bool isLoaded() {
		return RewardVideo != null && RewardVideo.IsLoaded();
	}

	public void ShowAd() {
		if(isLoaded()) {
			RewardVideo.Show();
		}
	}

	// True once for each reward earned, so the caller pays each reward one time.
	public bool isRewarded() {
		if(Rewards > 0) {
			Rewards--;
			return true;
		}
		return false;
	}

	void HandleAdRewarded(object sender, Reward args) {
		Rewards++;
	}

	// A shown video is used up, so the next one is loaded at once.
	void HandleAdClosed(object sender, EventArgs args) {
		RequestVideo();
	}
}

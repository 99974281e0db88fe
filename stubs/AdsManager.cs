// Stand-in for the ad services: each call prints what it asked for, and no video ad is ever ready,
// so the scripts' fallbacks run.
using UnityEngine;

public class AdsManager {
	public static AdsManager Instance { get; } = new AdsManager();

	public bool ShowUnityadd () {
		MonoBehaviour.print("Ads: video ad asked, none ready");
		return false;
	}

	public void ShowInterstitial () {
		MonoBehaviour.print("Ads: interstitial asked");
	}

	public void ShowHeyzapp () {
		MonoBehaviour.print("Ads: Heyzap ad asked");
	}
}

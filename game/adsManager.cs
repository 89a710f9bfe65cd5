using UnityEngine;
using System.Collections;

public class adsManager : MonoBehaviour
{
	public static adsManager instance;
	public float lastAdShown;
	public float lastRateMinused;
	public int interstitalTimeInterval = 45; //Seconds between interstital ads
	public int totalAdsShown = 0;
	public int decreaseRate = 225; //seconds before addcount is reduced by 1
	public int maxAds = 8; //Max numebr of ads to show
	public static bool startUp = true;
	public bool displayedLastCall = false;
	
	void Awake ()
	{
		if (instance) {
			DestroyImmediate (gameObject);
			} else {
			DontDestroyOnLoad (gameObject);
			instance = this;
		}
		
		// Static flag keeps setup and the settings fetch to one run even when scenes reload.
		if (startUp) {			
			AdMob.init ("YOUR_ADMOB_PUBLISHER_ID", "YOUR_ADMOB_PUBLISHER_ID"); //Change to your admob id, first id is for android, second is for iphone IOS
			AdMob.createBanner ("YOUR_ANDROID_BANNER_ID", "YOUR_IOS_BANNER_ID", AdMobBanner.BANNER, AdMobLocation.BOTTOM_CENTER);
			AdMob.requestInterstital ("YOUR_ANDROID_INTERSTITIAL_ID", "YOUR_IOS_INTERSTITIAL_ID");
			StartCoroutine (getOnlineSettings ());
			startUp = false;
		}
	}
	void Update ()
	{
		// A y of 1 works as a show request; position resets to zero so it fires once.
		if (this.transform.position.y == 1) {
			displayInterstitialAd ();
			this.transform.position = new Vector3 (0, 0, 0);
		}
		//fix for when new interstitial ad is requested and it wasn't the last ad request
		if (transform.position.x == 1) {
			fixNewLoad ();
			this.transform.position = new Vector3 (0, 0, 0);
		}
	}
	
	public void fixNewLoad ()
	{
		if (displayedLastCall) {
			displayedLastCall = false;
			AdMob.requestInterstital ("YOUR_ANDROID_INTERSTITIAL_ID", "YOUR_IOS_INTERSTITIAL_ID");
		}
		
	}
	public bool displayInterstitialAd ()
	{
		// Shows only when the interval has passed, the cap is not reached and an ad is loaded;
		// e.g. interval 45, last shown at 100, so the next show is possible after Time.time 145.
		if (lastAdShown < Time.time - interstitalTimeInterval && totalAdsShown < maxAds && AdMob.isInterstitalReady ()) {
			AdMob.displayInterstital ();
			lastAdShown = Time.time;
			totalAdsShown++;
			displayedLastCall = true; //alerts us to if we need to resend the next ad
			return true;
			} else {
			if (!AdMob.isInterstitalReady()) {
				AdMob.requestInterstital ("YOUR_ANDROID_INTERSTITIAL_ID", "YOUR_IOS_INTERSTITIAL_ID");
			}
			// Each failed call after decreaseRate seconds frees one slot under the cap, never
			// going below zero; e.g. 225 gives one slot back per call every 225 seconds.
			if (lastRateMinused < Time.time - decreaseRate) {
				lastRateMinused = Time.time;
				if (totalAdsShown > 0) {
					totalAdsShown--;
					
				}
			}
			
			if (displayedLastCall) {
				displayedLastCall = false;
				AdMob.requestInterstital ("YOUR_ANDROID_INTERSTITIAL_ID", "YOUR_IOS_INTERSTITIAL_ID");
			}
			return false;
		}
	}
	IEnumerator getOnlineSettings ()
	{
		WWW w = new WWW ("https://settings.example/adTiming.txt");
		yield return w;
		string tempString = w.text;
		string lString = string.Empty;
		int i = 0;
		// Settings arrive as three numbers, each ending in ']', in order: interval, decrease rate,
		// max ads. Each ']' is skipped before the next number is read.
		while (tempString[i] != ']') {
			lString += tempString[i];
			i++;
		}
		interstitalTimeInterval = int.Parse (lString);
		i++;
		lString = string.Empty;
		while (tempString[i] != ']') {
			lString += tempString[i];
			i++;
		}
		decreaseRate = int.Parse (lString);
		i++;
		lString = string.Empty;
		while (tempString[i] != ']') {
			lString += tempString[i];
			i++;
		}
		maxAds = int.Parse (lString);
		
	}
	
}

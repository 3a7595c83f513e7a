/*
 * Shows banner, interstitial and video ads by calling static methods on an Android Java class,
 * gated by a hasAds flag read from that class and a paid flag stored in PlayerPrefs under a key
 * suffixed with Panel_Login.userId. Init creates one persistent instance. hasAds starts false, so
 * every show method is a no-op until hasAdsFromClient runs. Interstitials are further throttled by
 * per-user counters. A finished video is reported through showVideoAdSuccess, which fires
 * videoSuccessCallback once.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour {
	public delegate void DelegateVideoAdsSuccessCallBack();
	public delegate void DelegateVideoAdsFallCallBack();

	public static string ads_videoshop_time = "adsvideoshoptime";
	public static string ads_has_payed = "adshaspayed";

	public DelegateVideoAdsSuccessCallBack videoSuccessCallback;
	public DelegateVideoAdsFallCallBack videoAdsFailCallback;

	/// <summary>
	/// Static, so the rotation in getInsertAds_Home_type is shared by all instances; starting at 0
	/// makes the first call return 1.
	/// </summary>
	private static int currentPopType = 0;

	public static AdsManager instance;

	bool hasAds;
	bool hasPayed = false;

	public static void Init(){
		if (instance == null) {
			// This object's name matches the first part of the callback string that showVideoAd
			// passes to the Java side.
			GameObject adsController = new GameObject ("AdsManager");
			GameObject.DontDestroyOnLoad (adsController);
			instance = adsController.AddComponent<AdsManager> ();
		}
	}
		
	public void hasAdsFromClient(){
		AndroidJavaClass adsClass = new AndroidJavaClass ("com.raldabex.love.AndroidAPI");
		hasAds = adsClass.CallStatic<bool> ("hasAds");
	}

	public void setUserHasPay(bool isPayed){
		PlayerPrefs.SetInt (ads_has_payed + Panel_Login.userId, 1);
		hasPayed = isPayed;
	}

	/// <summary>
	/// Refreshes hasPayed from PlayerPrefs; until this or setUserHasPay runs, the field stays false
	/// and the insert-ad methods do not skip for paid users.
	/// </summary>
	public bool getHasPayed(){
		int payed = PlayerPrefs.GetInt (ads_has_payed + Panel_Login.userId, 0);
		if (payed == 0) {
			hasPayed = false;
		} else {
			hasPayed = true;
		}
		return hasPayed;
	}

	public bool canShowAds(){
		return hasAds;
	}

	public void showBanner(){
		if (!hasAds) {
			return;
		}

		// For a paid user, an already shown banner is closed instead of a new one being shown.
		if (hasPayed) {
			hideBanner ();
			return;
		}

		Debug.Log ("=======showBanner==============");
		AndroidJavaClass adsClass = new AndroidJavaClass ("com.raldabex.love.AndroidAPI");
		adsClass.CallStatic ("showBannerAd");
	}

	public void hideBanner(){
		if (!hasAds) {
			return;
		}
		Debug.Log ("=======hideBanner==============");
		AndroidJavaClass adsClass = new AndroidJavaClass ("com.raldabex.love.AndroidAPI");
		adsClass.CallStatic ("closeBannerAd");
	}

	public void showInsertAd(){
		if (!hasAds) {
			return;
		}

		AndroidJavaClass adsClass = new AndroidJavaClass ("com.raldabex.love.AndroidAPI");
		adsClass.CallStatic ("playGoogleInsertAd");
	}

	public void showVideoAd(){
		if (!hasAds) {
			return;
		}
		AndroidJavaClass adsClass = new AndroidJavaClass ("com.raldabex.love.AndroidAPI");
		adsClass.CallStatic ("playGoogleVideoAd","AdsManager.showVideoAdSuccess","google");
	}
		
	public void showVideoAd_shop(){
		int videoTimes = PlayerPrefs.GetInt (DateTimeUtils.instance.getDayString () + Panel_Login.userId, 0);

		// The stored value is parsed as a long, so it must hold digits only or Convert.ToInt64
		// throws.
		string bufferTime = PlayerPrefs.GetString(ads_videoshop_time + Panel_Login.userId, DateTimeUtils.getCurrentDateTimeLongStatic() + string.Empty);
		long disTime = DateTimeUtils.getCurrentDateTimeLongStatic() - System.Convert.ToInt64(bufferTime);

		// Blocks while fewer than 30000 units of getCurrentDateTimeLongStatic have passed since
		// the stored time; a difference of exactly 0 is let through.
		if (disTime != 0 && disTime < 30000) {
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE.NORMAL, "正在冷却中 间隔30秒");
			return;
		}
		// The count key is the day string plus the user id, so a new day string starts a fresh
		// count at 0.
		if (videoTimes >= 10) {
			WarningManager.instance.ShowWarning(WarningManager.WARNING_TYPE.NORMAL, "一天只能播放10次");
		} else {
			showVideoAd ();
		}
	}

	public bool canShowVideoAds_shop(){
		if (!hasAds) {
			return false;
		}
		int videoTimes = PlayerPrefs.GetInt (DateTimeUtils.instance.getDayString () + Panel_Login.userId, 0);
		if (videoTimes >= 10) {
			return false;
		} else {
			return true;
		}
	}

	public void showVideoAd_gamePop(){

		if (!canShowVideoAds()) {
			return;
		}
		showVideoAd ();

	}

	public void showVideoAd_taskPop(){
		if (!canShowVideoAds()) {
			return;
		}
		showVideoAd ();
	}

	public void showVideoAd_jl(){
		if (!canShowVideoAds()) {
			return;
		}
		showVideoAd ();
	}

	/// <summary>
	/// Setting the callback to null after calling it means each registered callback runs at most
	/// once.
	/// </summary>
	public void showVideoAdSuccess(){

		if (videoSuccessCallback != null) {
			videoSuccessCallback ();
		}

		videoSuccessCallback = null;
	}

	public bool canShowVideoAds(){
		if (!hasAds) {
			return false;
		}
		return true;
	}
		
	public void showInsertAds_clothes(){
		if (hasPayed) {
			return;
		}
		Debug.Log ("衣橱界面 _插屏");
		showInsertAd ();
	}


	public void showInsertAds_game(){
		if (hasPayed) {
			return;
		}

		Debug.Log ("小游戏结算界面，点击确认按钮后弹出插屏广告");
		showInsertAd ();
	}



	public void showInsertAds_TaskResult(){
		if (hasPayed) {
			return;
		}

		Debug.Log ("任务结算界面，点击确认按钮后弹出插屏广告");
		showInsertAd ();
	}

	public void showInsertAd_SMS(){
		if (hasPayed) {
			return;
		}

		// Every call advances the counter, whether or not an ad is shown. A fresh counter
		// therefore shows the ad on the 3rd, 6th and 9th calls: a stored 2 becomes 3, which
		// triggers the ad.
		int adsSMs = PlayerPrefs.GetInt ("adsSms" + Panel_Login.userId, 0) + 1;
		if (adsSMs % 3 == 0) {
			Debug.Log ("每三次进入微信界面 弹出插屏");
			showInsertAd ();
		}
		PlayerPrefs.SetInt ("adsSms" + Panel_Login.userId, adsSMs);
	}

	public void showInsertAd_Task(){

		if (hasPayed) {
			return;
		}

		// This uses the same every-third-call rule as showInsertAd_SMS, with a separate counter
		// per user.
		int adsTask = PlayerPrefs.GetInt ("adsTask" + Panel_Login.userId, 0);
		adsTask = adsTask + 1;
		if (adsTask % 3 == 0) {
			Debug.Log ("每三次进入任务界面 弹出插屏");
			showInsertAd ();
		}
		PlayerPrefs.SetInt ("adsTask" + Panel_Login.userId, adsTask);
	}

	/// <summary>
	/// Returns 1, 2, 1, 2 when ads are unavailable and 1, 2, 3, 1 when available. For example, with
	/// ads on and the value at 3, the increment gives 4, which resets to 1.
	/// </summary>
	public int getInsertAds_Home_type()
	{
		currentPopType = currentPopType + 1;
		if (!canShowAds ()) {
			if (currentPopType >= 3) {
				currentPopType = 1;
			}	
		}else{
			if (currentPopType >= 4) {
				currentPopType = 1;
			}
		}

		return currentPopType;
	}
}

// Stand-in for the AdMob Android plugin (not the real one): it shows no ad and answers no server;
// the host says what the network has (AndroidAdMobController.NetworkHasInterstitial).
using UnityEngine;

public enum GoogleGender { Unknown, Male, Female }
public enum AndroidMonth { JANUARY, FEBRUARY, MARCH, APRIL, MAY, JUNE, JULY, AUGUST, SEPTEMBER, OCTOBER, NOVEMBER, DECEMBER }
public enum GADBannerSize { BANNER, SMART_BANNER, MEDIUM_RECTANGLE, FULL_BANNER, LEADERBOARD }

/// One kept object of T, found in the scene or made on first use.
public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	static SA_Singleton() { Host.Resetting += () => _instance = null; }

	public static T instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<T>();
				if (_instance == null) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}
}

/// AdMob banners and interstitials; an interstitial shows only once one is loaded.
public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	public static bool NetworkHasInterstitial;
	bool interstitialLoaded;

	static AndroidAdMobController() { Host.Resetting += () => NetworkHasInterstitial = false; }

	public void Init(string bannerUnitId) { }
	public void SetInterstisialsUnitID(string unitId) { }
	public void SetGender(GoogleGender gender) { }
	public void AddKeyword(string keyword) { }
	public void SetBirthday(int year, AndroidMonth month, int day) { }
	public void TagForChildDirectedTreatment(bool tag) { }
	public void StartInterstitialAd() { }
	public void LoadInterstitialAd() { if (NetworkHasInterstitial) interstitialLoaded = true; }

	public void ShowInterstitialAd()
	{
		if (!interstitialLoaded) return;
		interstitialLoaded = false;
		Debug.Log("AdMob: showing interstitial");
	}

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) { return new GoogleMobileAdBanner(); }
}

/// A banner; Show and Hide set IsOnScreen.
public class GoogleMobileAdBanner
{
	public bool IsOnScreen { get; private set; }

	public void Show() { IsOnScreen = true; Debug.Log("AdMob: banner shown"); }
	public void Hide() { IsOnScreen = false; Debug.Log("AdMob: banner hidden"); }
}

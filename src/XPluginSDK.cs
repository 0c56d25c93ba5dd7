using UnityEngine;

/// <summary>
/// The one XPluginSDK, made on first use: hands SDK start-up (analytics TD, crash reports Bugly,
/// ads Adview), ads and level events to the game's Android activity, where those SDKs live.
/// </summary>
public class XPluginSDK : MonoBehaviour {
	private static XPluginSDK instance;

	public static XPluginSDK Instance {
		get {
			if (instance == null) {
				instance = new GameObject("XPluginSDK").AddComponent<XPluginSDK>();
			}
			return instance;
		}
	}

	public void OnInitTD(string appId, string channelId) {
		XUtil.CallAndroidActivityFunc("OnInitTD", appId, channelId);
	}

	public void OnInitBugly(string appId, string version) {
		XUtil.CallAndroidActivityFunc("OnInitBugly", appId, version);
	}

	public void OnInitAdview(string key) {
		XUtil.CallAndroidActivityFunc("OnInitAdview", key);
	}

	public void AddBannerAd(bool top) {
		XUtil.CallAndroidActivityFunc("AddBannerAd", top);
	}

	public void RequestAndShowInstl() {
		XUtil.CallAndroidActivityFunc("RequestAndShowInstl");
	}

	public void OnStartLevel(string level) {
		XUtil.CallAndroidActivityFunc("OnStartLevel", level);
	}

	public void OnFinishLevel(string level, bool win) {
		XUtil.CallAndroidActivityFunc("OnFinishLevel", level, win);
	}
}

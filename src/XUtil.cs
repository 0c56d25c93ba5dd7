using UnityEngine;

/// <summary>
/// Static helpers for scripts: number packing, StreamingAssets URLs, texture checks, the platform
/// name and calls into the game's Android side.
/// </summary>
public class XUtil : MonoBehaviour {
	// i goes into the high 16 bits, j into the low 16.
	public static int Encode(int i, int j) {
		return (i << 16) | (j & 0xFFFF);
	}

	// On Android streamingAssetsPath is already a jar: URL; elsewhere WWW needs file://.
	public static string PathForWWW(string name) {
		string path = Application.streamingAssetsPath + "/" + name;
		return Application.platform == RuntimePlatform.Android ? path : "file://" + path;
	}

	// The engine hands back an 8x8 texture when an image fails to load.
	public static bool TextureIsOk(Texture texture) {
		return texture != null && !(texture.width == 8 && texture.height == 8);
	}

	public static string Platform() {
		return Application.platform.ToString();
	}

	public static void CallAndroidStaticFunc(string className, string funcName, params object[] args) {
		new AndroidJavaClass(className).CallStatic(funcName, args);
	}

	public static void CallAndroidInstanceFunc(string className, string funcName, params object[] args) {
		new AndroidJavaObject(className).Call(funcName, args);
	}

	// Calls the game's activity, where the SDKs live.
	public static void CallAndroidActivityFunc(string funcName, params object[] args) {
		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		player.GetStatic<AndroidJavaObject>("currentActivity").Call(funcName, args);
	}
}

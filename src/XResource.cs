using UnityEngine;

/// <summary>
/// Loads the game's resources for scripts.
/// </summary>
public class XResource : MonoBehaviour {
	public static object Load(string path) {
		return Resources.Load(path);
	}
}

using UnityEngine;

/// <summary>
/// A view handed to its Lua function; EventRoot is set in the scene.
/// </summary>
public class XView : XLuaObject {
	public GameObject EventRoot;
}

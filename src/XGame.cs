using UnityEngine;

/// <summary>
/// The game's start: makes the Lua state, registers the wraps and runs the main script.
/// </summary>
public class XGame : MonoBehaviour {
	public string mainScript;

	public void Start() {
		LuaScriptMgr mgr = new LuaScriptMgr();
		LuaBinder.Bind(mgr.L);
		mgr.DoFile(mainScript);
	}
}

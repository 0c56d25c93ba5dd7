using UnityEngine;

/// <summary>
/// A component driven by a Lua script: when the engine starts it, it hands itself to the global
/// Lua function named by luaFunction.
/// </summary>
public class XLuaObject : MonoBehaviour {
	public string luaFunction;

	public void Start() {
		LuaScriptMgr.Instance.CallLuaFunction(luaFunction, this);
	}
}

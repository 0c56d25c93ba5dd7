/// <summary>
/// Registers XScene with Lua under the name XScene, exposing only the stock members: New, which
/// raises a Lua error since no constructor is offered, GetClassType, which pushes the cached Type,
/// and an __eq metamethod.
/// </summary>
public class XSceneWrap {
	private static System.Type classType = typeof(XScene);

	public static void Register(System.IntPtr L) {
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("New", new LuaInterface.LuaCSFunction(_CreateXScene)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(GetClassType)),
			new LuaMethod("__eq", new LuaInterface.LuaCSFunction(Lua_Eq)),
		};
		LuaField[] fields = new LuaField[]{
		};

		// Unlike XResourceWrap and XUtilWrap, this passes XLuaWidget rather than MonoBehaviour as
		// the final type.
		LuaScriptMgr.RegisterLib(L, "XScene", typeof(XScene), regs, fields, typeof(XLuaWidget));
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateXScene(System.IntPtr L) {
		LuaInterface.LuaDLL.luaL_error(L, "XScene class does not have a constructor function");
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L) {
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_Eq(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Both sides go through as, so anything that is not a UnityEngine.Object is compared as
		// null.
		bool o = obj==obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}

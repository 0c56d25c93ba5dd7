/// <summary>
/// Exposes XResource to Lua as a library named XResource: Register builds a table of C# callbacks
/// and hands it to LuaScriptMgr.RegisterLib, after which each Lua call reaches a static method
/// below that reads its arguments from the Lua stack and returns how many results it pushed. Load
/// is the working entry; New raises an error instead of constructing anything.
/// </summary>
public class XResourceWrap {
	private static System.Type classType = typeof(XResource);

	public static void Register(System.IntPtr L) {
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("Load", new LuaInterface.LuaCSFunction(Load)),
			new LuaMethod("New", new LuaInterface.LuaCSFunction(_CreateXResource)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(GetClassType)),
			new LuaMethod("__eq", new LuaInterface.LuaCSFunction(Lua_Eq)),
		};
		LuaField[] fields = new LuaField[]{
		};

		LuaScriptMgr.RegisterLib(L, "XResource", typeof(XResource), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateXResource(System.IntPtr L) {
		// luaL_error raises a Lua error rather than returning normally, so Lua never sees the
		// return value below.
		LuaInterface.LuaDLL.luaL_error(L, "XResource class does not have a constructor function");
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L) {
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Load(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		string _path = LuaScriptMgr.GetLuaString(L, 1);
		object o = XResource.Load(_path);
		LuaScriptMgr.PushVarObject(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_Eq(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Operands that are not UnityEngine.Object become null through as, and Unity's overloaded
		// == also treats a destroyed object as equal to null.
		bool o = obj==obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}

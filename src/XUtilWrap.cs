/// <summary>
/// Bridges XUtil's static helpers to Lua: each callback checks or counts its stack arguments,
/// converts them to C# values, calls the matching XUtil method and pushes any result, returning the
/// number of values left for Lua. The three Android callers take a variable number of trailing
/// arguments and push nothing back, while the other helpers push exactly one value.
/// </summary>
public class XUtilWrap {
	private static System.Type classType = typeof(XUtil);

	public static void Register(System.IntPtr L) {
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("Encode", new LuaInterface.LuaCSFunction(Encode)),
			new LuaMethod("PathForWWW", new LuaInterface.LuaCSFunction(PathForWWW)),
			new LuaMethod("TextureIsOk", new LuaInterface.LuaCSFunction(TextureIsOk)),
			new LuaMethod("Platform", new LuaInterface.LuaCSFunction(Platform)),
			new LuaMethod("CallAndroidStaticFunc", new LuaInterface.LuaCSFunction(CallAndroidStaticFunc)),
			new LuaMethod("CallAndroidInstanceFunc", new LuaInterface.LuaCSFunction(CallAndroidInstanceFunc)),
			new LuaMethod("CallAndroidActivityFunc", new LuaInterface.LuaCSFunction(CallAndroidActivityFunc)),
			new LuaMethod("New", new LuaInterface.LuaCSFunction(_CreateXUtil)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(GetClassType)),
			new LuaMethod("__eq", new LuaInterface.LuaCSFunction(Lua_Eq)),
		};
		LuaField[] fields = new LuaField[]{
		};

		LuaScriptMgr.RegisterLib(L, "XUtil", typeof(XUtil), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateXUtil(System.IntPtr L) {
		LuaInterface.LuaDLL.luaL_error(L, "XUtil class does not have a constructor function");
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L) {
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Encode(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The cast truncates toward zero, so a Lua 2.9 becomes 2 and -2.9 becomes -2 before
		// XUtil.Encode sees it.
		int i = (int)LuaScriptMgr.GetNumber(L, 1);
		int j = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = XUtil.Encode(i,j);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int PathForWWW(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		string _name = LuaScriptMgr.GetLuaString(L, 1);
		string o = XUtil.PathForWWW(_name);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int TextureIsOk(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.Texture _texture = (UnityEngine.Texture)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Texture));
		bool o = XUtil.TextureIsOk(_texture);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Platform(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = XUtil.Platform();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CallAndroidStaticFunc(System.IntPtr L) {
		// There is no count check here: lua_gettop gives the number of arguments, the first two
		// are the class and function names, and the rest are collected as call arguments; for
		// example XUtil.CallAndroidStaticFunc(cls, fn, 5, "a") gives a top of 4 and two collected
		// values starting at index 3.
		int count = LuaInterface.LuaDLL.lua_gettop(L);
		string className = LuaScriptMgr.GetLuaString(L, 1);
		string funcName = LuaScriptMgr.GetLuaString(L, 2);
		object[] objs = LuaScriptMgr.GetParamsObject(L, 3, count - 2);
		XUtil.CallAndroidStaticFunc(className,funcName,objs);
		// Zero tells Lua that nothing was pushed, so the call yields no value.
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CallAndroidInstanceFunc(System.IntPtr L) {
		// Same layout as CallAndroidStaticFunc: names at indexes 1 and 2, then count - 2 extra
		// values from index 3.
		int count = LuaInterface.LuaDLL.lua_gettop(L);
		string className = LuaScriptMgr.GetLuaString(L, 1);
		string funcName = LuaScriptMgr.GetLuaString(L, 2);
		object[] objs = LuaScriptMgr.GetParamsObject(L, 3, count - 2);
		XUtil.CallAndroidInstanceFunc(className,funcName,objs);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CallAndroidActivityFunc(System.IntPtr L) {
		int count = LuaInterface.LuaDLL.lua_gettop(L);
		string name = LuaScriptMgr.GetLuaString(L, 1);
		// Only one name comes first here, so the extra values start at index 2 and number count -
		// 1; a call with a name and three values gives a top of 4 and collects three.
		object[] objs = LuaScriptMgr.GetParamsObject(L, 2, count - 1);
		XUtil.CallAndroidActivityFunc(name,objs);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_Eq(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// As in the other wrappers, non-Unity operands become null, and Unity's == treats
		// destroyed objects as null.
		bool o = obj==obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}

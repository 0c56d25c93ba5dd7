/// <summary>
/// Registers XView with Lua under that name, adding a getter-only EventRoot field next to the stock
/// New, GetClassType and __eq entries, and passes XLuaObject as the final type to RegisterLib.
/// </summary>
public class XViewWrap {
	private static System.Type classType = typeof(XView);

	public static void Register(System.IntPtr L) {
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("New", new LuaInterface.LuaCSFunction(_CreateXView)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(GetClassType)),
			new LuaMethod("__eq", new LuaInterface.LuaCSFunction(Lua_Eq)),
		};
		LuaField[] fields = new LuaField[]{
			new LuaField("EventRoot", new LuaInterface.LuaCSFunction(get_EventRoot), null),
		};

		LuaScriptMgr.RegisterLib(L, "XView", typeof(XView), regs, fields, typeof(XLuaObject));
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateXView(System.IntPtr L) {
		LuaInterface.LuaDLL.luaL_error(L, "XView class does not have a constructor function");
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L) {
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_EventRoot(System.IntPtr L) {
		// Index 1 holds the receiver; the direct cast throws InvalidCastException if it is a C#
		// object of some other type.
		XView obj = (XView)LuaScriptMgr.GetLuaObject(L, 1);

		// A null here means the receiver was nil, a Lua table or another plain value.
		if (obj == null)
		{
		    LuaInterface.LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);

		    // A table receiver means EventRoot was looked up on a plain Lua table and is reported
		    // as an unknown member; any other value is reported as indexing nil.
		    if (types == LuaInterface.LuaTypes.LUA_TTABLE)
		    {
		       LuaInterface.LuaDLL.luaL_error(L, "unknown member name EventRoot");
		    }
		    else
		    {
		       LuaInterface.LuaDLL.luaL_error(L, "attempt to index EventRoot on a nil value");
		    }
		}
		// This line runs only when obj is not null, because luaL_error above raises a Lua error
		// instead of returning.
		LuaScriptMgr.Push(L, obj.EventRoot);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_Eq(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj==obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}

/*
 * Exposes the XPluginSDK MonoBehaviour to Lua scripts. Register builds a table of static callbacks
 * and a read-only Instance field, then hands both to LuaScriptMgr, which binds them under the
 * global name XPluginSDK. Each callback reads its arguments from the Lua stack at L, calls the
 * matching C# member, and returns how many values it pushed back. Instance methods find their
 * target object at stack index 1.
 */
using LuaInterface;

public class XPluginSDKWrap
{
	/// <summary>
	/// Cached so that GetClassType pushes the same Type object on every call.
	/// </summary>
	private static System.Type classType = typeof(XPluginSDK);
	public static void Register(System.IntPtr L)
	{
		// Each entry maps a Lua name to one of the static callbacks below. "New" handles
		// construction and "__eq" is the equality metamethod.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("OnInitTD", OnInitTD),
			new LuaMethod("OnInitBugly", OnInitBugly),
			new LuaMethod("OnInitAdview", OnInitAdview),
			new LuaMethod("AddBannerAd", AddBannerAd),
			new LuaMethod("RequestAndShowInstl", RequestAndShowInstl),
			new LuaMethod("OnStartLevel", OnStartLevel),
			new LuaMethod("OnFinishLevel", OnFinishLevel),
			new LuaMethod("New", _CreateXPluginSDK),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// The null setter makes Instance read-only from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("Instance", get_Instance, null),
		};

		LuaScriptMgr.RegisterLib(L, "XPluginSDK", typeof(XPluginSDK), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateXPluginSDK(System.IntPtr L)
	{
		// Unity components cannot be created with new, so Lua receives an error instead. Lua code
		// should read Instance to reach the object.
		LuaDLL.luaL_error(L, "XPluginSDK class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		// Returns one value to Lua: the Type pushed above.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, XPluginSDK.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnInitTD(System.IntPtr L)
	{
		// The count includes the object itself, so a Lua call such as sdk:OnInitTD(a, b) fills
		// three stack slots.
		LuaScriptMgr.CheckArgsCount(L, 3);
		XPluginSDK obj = (XPluginSDK)LuaScriptMgr.GetUnityObjectSelf(L, 1, "XPluginSDK");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.OnInitTD(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnInitBugly(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		XPluginSDK obj = (XPluginSDK)LuaScriptMgr.GetUnityObjectSelf(L, 1, "XPluginSDK");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.OnInitBugly(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnInitAdview(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		XPluginSDK obj = (XPluginSDK)LuaScriptMgr.GetUnityObjectSelf(L, 1, "XPluginSDK");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnInitAdview(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddBannerAd(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		XPluginSDK obj = (XPluginSDK)LuaScriptMgr.GetUnityObjectSelf(L, 1, "XPluginSDK");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.AddBannerAd(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RequestAndShowInstl(System.IntPtr L)
	{
		// Only the object itself is expected here; the method takes no arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		XPluginSDK obj = (XPluginSDK)LuaScriptMgr.GetUnityObjectSelf(L, 1, "XPluginSDK");
		obj.RequestAndShowInstl();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnStartLevel(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		XPluginSDK obj = (XPluginSDK)LuaScriptMgr.GetUnityObjectSelf(L, 1, "XPluginSDK");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnStartLevel(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnFinishLevel(System.IntPtr L)
	{
		// The stack holds self at 1, a string at 2 and a boolean at 3.
		LuaScriptMgr.CheckArgsCount(L, 3);
		XPluginSDK obj = (XPluginSDK)LuaScriptMgr.GetUnityObjectSelf(L, 1, "XPluginSDK");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		obj.OnFinishLevel(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// A value that is not a UnityEngine.Object becomes null through the as cast. Unity's
		// overloaded == then compares it as a null.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		// Pushes one boolean, which is the result of Lua's == operator.
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}

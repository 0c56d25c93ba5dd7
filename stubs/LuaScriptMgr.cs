// Replacement for the ulua-style binding framework that the wraps call (outside code that no
// registry serves): only the members the project calls. The Lua VM itself is KeraLua (Lua 5.4).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface {
	public delegate int LuaCSFunction(IntPtr L);

	public enum LuaTypes {
		LUA_TNONE = -1, LUA_TNIL, LUA_TBOOLEAN, LUA_TLIGHTUSERDATA, LUA_TNUMBER, LUA_TSTRING,
		LUA_TTABLE, LUA_TFUNCTION, LUA_TUSERDATA, LUA_TTHREAD,
	}

	// Marks callbacks handed to native Lua, for AOT platforms; nothing reads it here.
	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute {
		public MonoPInvokeCallbackAttribute(Type type) {
		}
	}

	public static class LuaDLL {
		// Throws; the callback that Lua called turns it into a Lua error (see LuaScriptMgr.PushFunction),
		// so no longjmp crosses managed frames.
		public static int luaL_error(IntPtr L, string message) {
			throw new Exception(message);
		}

		public static int lua_gettop(IntPtr L) {
			return Lua.FromIntPtr(L).GetTop();
		}

		public static LuaTypes lua_type(IntPtr L, int index) {
			return (LuaTypes)Lua.FromIntPtr(L).Type(index);
		}
	}
}

public class LuaMethod {
	public string name;
	public LuaInterface.LuaCSFunction func;

	public LuaMethod(string name, LuaInterface.LuaCSFunction func) {
		this.name = name;
		this.func = func;
	}
}

public class LuaField {
	public string name;
	public LuaInterface.LuaCSFunction getter;

	// The wraps give no setter, so none is registered.
	public LuaField(string name, LuaInterface.LuaCSFunction getter, LuaInterface.LuaCSFunction setter) {
		this.name = name;
		this.getter = getter;
	}
}

public class LuaScriptMgr {
	// The running manager, through which the game's objects call their scripts.
	public static LuaScriptMgr Instance;
	public IntPtr L;
	private Lua lua;

	// A pushed object's userdata holds its index in this list.
	private static List<object> objects = new List<object>();
	private static Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
	// Every delegate handed to native code stays alive here.
	private static List<LuaFunction> functions = new List<LuaFunction>();

	// A C# function fails by returning the error marker and its message; wrap raises that in Lua.
	// The returned function registers a class: its table, and its instances' metatable under the
	// type's full name. Objects of unregistered types get the metatable of System.Object.
	private const string boot = @"
local error_marker, tostring_of = ...
local registry = debug.getregistry()
local function check(...) if ... == error_marker then error(select(2, ...), 2) end return ... end
local function wrap(f) return function(...) return check(f(...)) end end
registry['System.Object'] = {__tostring = wrap(tostring_of)}
return function(name, methods, fields, type_name, base_name)
	for k, f in pairs(methods) do methods[k] = wrap(f) end
	for k, f in pairs(fields) do fields[k] = wrap(f) end
	local function index(o, k)
		if rawget(methods, k) then return methods[k] end
		if fields[k] then return fields[k](o) end
		local base = registry[base_name]
		if base and base.__index then return base.__index(o, k) end
	end
	registry[type_name] = {__index = index, __eq = methods.__eq, __tostring = registry['System.Object'].__tostring}
	_G[name] = setmetatable(methods, {__index = index})
end";

	public LuaScriptMgr() {
		Instance = this;
		lua = new Lua();
		L = lua.Handle;
		lua.LoadString(boot, "boot");
		lua.PushLightUserData(IntPtr.Zero);
		PushFunction(lua, ToStringOf);
		lua.Call(2, 1);
		lua.SetField((int)LuaRegistry.Index, "register");
	}

	public void DoFile(string fileName) {
		if (lua.DoFile(fileName)) {
			ThrowError();
		}
	}

	// Calls the global Lua function `name`; a missing one is reported, not thrown.
	public void CallLuaFunction(string name, params object[] args) {
		if (lua.GetGlobal(name) != LuaType.Function) {
			lua.Pop(1);
			Console.WriteLine("Lua function " + name + " not found");
			return;
		}
		foreach (object arg in args) {
			Push(L, arg);
		}
		if (lua.PCall(args.Length, 0, 0) != LuaStatus.OK) {
			ThrowError();
		}
	}

	private void ThrowError() {
		string message = lua.ToString(-1, false);
		lua.Pop(1);
		throw new Exception(message);
	}

	private static void PushFunction(Lua lua, LuaInterface.LuaCSFunction func) {
		LuaFunction call = L => {
			try {
				return func(L);
			} catch (Exception e) {
				Lua state = Lua.FromIntPtr(L);
				state.PushLightUserData(IntPtr.Zero);
				state.PushString(e.Message);
				return 2;
			}
		};
		functions.Add(call);
		lua.PushCFunction(call);
	}

	private static int ToStringOf(IntPtr L) {
		Lua.FromIntPtr(L).PushString("" + GetLuaObject(L, 1));
		return 1;
	}

	public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs, LuaField[] fields, Type baseType) {
		Lua lua = Lua.FromIntPtr(L);
		lua.GetField((int)LuaRegistry.Index, "register");
		lua.PushString(libName);
		lua.NewTable();
		foreach (LuaMethod m in regs) {
			PushFunction(lua, m.func);
			lua.SetField(-2, m.name);
		}
		lua.NewTable();
		foreach (LuaField f in fields) {
			PushFunction(lua, f.getter);
			lua.SetField(-2, f.name);
		}
		lua.PushString(t.FullName);
		lua.PushString(baseType.FullName);
		lua.Call(5, 0);
	}

	public static void Push(IntPtr L, object o) {
		Lua lua = Lua.FromIntPtr(L);
		if (o == null) {
			lua.PushNil();
		} else if (o is bool) {
			lua.PushBoolean((bool)o);
		} else if (o is int || o is long) {
			lua.PushInteger(Convert.ToInt64(o));
		} else if (o is double || o is float) {
			lua.PushNumber(Convert.ToDouble(o));
		} else if (o is string) {
			lua.PushString((string)o);
		} else {
			int id;
			if (!ids.TryGetValue(o, out id)) {
				id = objects.Count;
				ids[o] = id;
				objects.Add(o);
			}
			Marshal.WriteInt32(lua.NewUserData(sizeof(int)), id);
			// The nearest registered type's metatable, at last System.Object's.
			Type t = o.GetType();
			while (lua.GetMetaTable(t.FullName) != LuaType.Table) {
				lua.Pop(1);
				t = t.BaseType;
			}
			lua.SetMetaTable(-2);
		}
	}

	public static void PushVarObject(IntPtr L, object o) {
		Push(L, o);
	}

	public static void CheckArgsCount(IntPtr L, int count) {
		int top = LuaInterface.LuaDLL.lua_gettop(L);
		if (top != count) {
			LuaInterface.LuaDLL.luaL_error(L, string.Format("expected {0} arguments, got {1}", count, top));
		}
	}

	// Raises the Lua error for an argument that is not of the expected type.
	private static void CheckType(IntPtr L, int index, bool ok, string expected) {
		if (!ok) {
			Lua lua = Lua.FromIntPtr(L);
			LuaInterface.LuaDLL.luaL_error(L, string.Format("bad argument #{0}: {1} expected, got {2}", index, expected, lua.TypeName(lua.Type(index))));
		}
	}

	public static string GetLuaString(IntPtr L, int index) {
		Lua lua = Lua.FromIntPtr(L);
		if (lua.IsNil(index)) {
			return null;
		}
		CheckType(L, index, lua.IsStringOrNumber(index), "string");
		return lua.ToString(index, false);
	}

	public static bool GetBoolean(IntPtr L, int index) {
		Lua lua = Lua.FromIntPtr(L);
		CheckType(L, index, lua.IsBoolean(index), "boolean");
		return lua.ToBoolean(index);
	}

	public static double GetNumber(IntPtr L, int index) {
		Lua lua = Lua.FromIntPtr(L);
		CheckType(L, index, lua.IsNumber(index), "number");
		return lua.ToNumber(index);
	}

	public static object GetLuaObject(IntPtr L, int index) {
		Lua lua = Lua.FromIntPtr(L);
		return lua.Type(index) == LuaType.UserData ? objects[Marshal.ReadInt32(lua.ToUserData(index))] : null;
	}

	// The receiver of a method: an object of the type named typeName or of a type derived from it.
	public static object GetUnityObjectSelf(IntPtr L, int index, string typeName) {
		object o = GetLuaObject(L, index);
		Type t = o == null ? null : o.GetType();
		while (t != null && t.Name != typeName) {
			t = t.BaseType;
		}
		CheckType(L, index, t != null, typeName);
		return o;
	}

	public static UnityEngine.Object GetUnityObject(IntPtr L, int index, Type type) {
		object o = GetLuaObject(L, index);
		CheckType(L, index, Lua.FromIntPtr(L).IsNil(index) || type.IsInstanceOfType(o), type.Name);
		return (UnityEngine.Object)o;
	}

	public static object[] GetParamsObject(IntPtr L, int start, int count) {
		Lua lua = Lua.FromIntPtr(L);
		object[] objs = new object[Math.Max(count, 0)];
		for (int i = 0; i < objs.Length; i++) {
			int index = start + i;
			LuaType type = lua.Type(index);
			if (type == LuaType.Boolean) {
				objs[i] = lua.ToBoolean(index);
			} else if (type == LuaType.Number) {
				objs[i] = lua.ToNumber(index);
			} else if (type == LuaType.String) {
				objs[i] = lua.ToString(index, false);
			} else {
				objs[i] = GetLuaObject(L, index);
			}
		}
		return objs;
	}
}

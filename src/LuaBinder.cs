/// <summary>
/// Registers every wrap with a Lua state, as the binding's generator emits it.
/// </summary>
public static class LuaBinder {
	public static void Bind(System.IntPtr L) {
		XPluginSDKWrap.Register(L);
		XResourceWrap.Register(L);
		XSceneWrap.Register(L);
		XUtilWrap.Register(L);
		XViewWrap.Register(L);
	}
}

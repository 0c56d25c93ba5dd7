/// <summary>
/// A Lua-driven component that scenes build on; it adds nothing of its own.
/// </summary>
public class XLuaWidget : XLuaObject {
}

/// <summary>
/// A scene handed to its Lua function; it adds nothing of its own.
/// </summary>
public class XScene : XLuaWidget {
}

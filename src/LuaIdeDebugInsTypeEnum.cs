/// <summary>
/// Debugger inspection entry kinds: key-value pairs, lists, or none.
/// </summary>
public enum LuaIdeDebugInsTypeEnum
{
    KeyValue = 0,
    List = 1,
    None = 2
}

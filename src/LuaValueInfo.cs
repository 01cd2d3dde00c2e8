/*
 * Plain data holders that describe a Lua value and link a search key to its value.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using XLua;
[LuaCallCSharp(GenFlag.No)]
public class LuaValueInfo
{
    public string name;
    public string valueType;
    public string valueStr;
    public bool isValue;
}

public class SearchValueInfo
{
    public object value;
    public string key;
    public LuaValueInfo luaValueInfo;
}

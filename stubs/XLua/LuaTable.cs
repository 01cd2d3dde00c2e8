// Stand-in for xLua, written on NLua: LuaTable and LuaFunction wrap NLua's and convert values for C#.
using System;
using System.Globalization;

namespace XLua
{
    public class LuaTable
    {
        internal readonly NLua.LuaTable Raw;

        internal LuaTable(NLua.LuaTable raw)
        {
            Raw = raw;
        }

        public T Get<T>(string key)
        {
            // NLua's string indexer would split the key on dots.
            return LuaMarshal.Guard(() => LuaMarshal.To<T>(Raw[(object)key]));
        }
    }

    public class LuaFunction
    {
        internal readonly NLua.LuaFunction Raw;

        internal LuaFunction(NLua.LuaFunction raw)
        {
            Raw = raw;
        }

        public object[] Call(params object[] args)
        {
            object[] luaArgs = Array.ConvertAll(args ?? new object[0], LuaMarshal.Unwrap);
            return LuaMarshal.Guard(() => LuaMarshal.WrapAll(Raw.Call(luaArgs)));
        }
    }

    internal static class LuaMarshal
    {
        // NLua's errors become LuaException; a .NET exception thrown under Lua comes as their inner one.
        public static T Guard<T>(Func<T> body)
        {
            try
            {
                return body();
            }
            catch (NLua.Exceptions.LuaException e)
            {
                Exception inner = e.InnerException;
                throw inner == null ? new LuaException(e.Message, e) : new LuaException(e.Source + inner.Message, inner);
            }
        }

        public static object[] WrapAll(object[] values)
        {
            return Array.ConvertAll(values ?? new object[0], Wrap);
        }

        public static object Wrap(object value)
        {
            return value switch
            {
                NLua.LuaTable table => new LuaTable(table),
                NLua.LuaFunction function => new LuaFunction(function),
                _ => value
            };
        }

        public static object Unwrap(object value)
        {
            return value switch
            {
                LuaTable table => table.Raw,
                LuaFunction function => function.Raw,
                _ => value
            };
        }

        // Lua numbers (long or double) are converted to the type asked.
        public static T To<T>(object value)
        {
            value = Wrap(value);
            if (value == null)
            {
                return default(T);
            }
            return value is T same ? same : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}

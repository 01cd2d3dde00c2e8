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
            try
            {
                // The object indexer looks the key up as is; NLua's string indexer would split it on dots.
                return LuaMarshal.To<T>(Raw[(object)key]);
            }
            catch (NLua.Exceptions.LuaException e)
            {
                throw LuaMarshal.Error(e);
            }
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
            object[] luaArgs = args == null ? new object[0] : Array.ConvertAll(args, LuaMarshal.Unwrap);
            try
            {
                return LuaMarshal.WrapAll(Raw.Call(luaArgs));
            }
            catch (NLua.Exceptions.LuaException e)
            {
                throw LuaMarshal.Error(e);
            }
        }
    }

    internal static class LuaMarshal
    {
        // NLua reports a .NET exception thrown under Lua with a generic message and the exception inside.
        public static LuaException Error(NLua.Exceptions.LuaException e)
        {
            Exception inner = e.InnerException;
            return inner == null ? new LuaException(e.Message, e) : new LuaException(e.Source + inner.Message, inner);
        }

        public static object Wrap(object value)
        {
            if (value is NLua.LuaTable table)
            {
                return new LuaTable(table);
            }
            if (value is NLua.LuaFunction function)
            {
                return new LuaFunction(function);
            }
            return value;
        }

        public static object[] WrapAll(object[] values)
        {
            return values == null ? new object[0] : Array.ConvertAll(values, Wrap);
        }

        public static object Unwrap(object value)
        {
            if (value is LuaTable table)
            {
                return table.Raw;
            }
            if (value is LuaFunction function)
            {
                return function.Raw;
            }
            return value;
        }

        // Lua numbers come from NLua as long (integers) or double (floats): convert them to what the caller asks.
        public static T To<T>(object value)
        {
            value = Wrap(value);
            if (value == null)
            {
                return default(T);
            }
            if (value is T same)
            {
                return same;
            }
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum && (value is long || value is double))
            {
                return (T)Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
            {
                return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            throw new InvalidCastException("cannot convert a Lua " + value.GetType().Name + " to " + typeof(T).Name);
        }
    }
}

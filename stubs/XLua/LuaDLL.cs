// Stand-in for xLua, written on NLua: the native-function delegate and the built-in rapidjson module,
// done with KeraLua's stack API and System.Text.Json.
using System;
using System.Buffers;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);

    public static class Lua
    {
        private const int MaxDepth = 64;

        // The raw functions return (true, value) or (false, message); Lua code raises the error, so no
        // Lua error ever unwinds through managed frames.
        private const string RapidJsonCode = @"
local encode, decode = ...
local function checked(f)
    return function(...)
        local ok, value = f(...)
        if not ok then
            error(value, 2)
        end
        return value
    end
end
return { encode = checked(encode), decode = checked(decode) }";

        // Kept in static fields so the GC does not collect delegates that native Lua holds.
        private static readonly KeraLua.LuaFunction EncodeFunction = Encode;
        private static readonly KeraLua.LuaFunction DecodeFunction = Decode;

        public static int LoadRapidJson(IntPtr L)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            state.LoadString(RapidJsonCode, "=rapidjson");
            state.PushCFunction(EncodeFunction);
            state.PushCFunction(DecodeFunction);
            state.PCall(2, 1, 0);
            return 1;
        }

        private static int Encode(IntPtr L)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            try
            {
                ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
                JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
                using (Utf8JsonWriter writer = new Utf8JsonWriter(buffer, options))
                {
                    WriteValue(state, 1, writer, 0);
                }
                state.PushBoolean(true);
                state.PushBuffer(buffer.WrittenSpan.ToArray());
            }
            catch (Exception e)
            {
                state.PushBoolean(false);
                state.PushString("rapidjson.encode: " + e.Message);
            }
            return 2;
        }

        private static int Decode(IntPtr L)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            try
            {
                if (state.Type(1) != KeraLua.LuaType.String)
                {
                    throw new ArgumentException("expected a string, got " + state.TypeName(state.Type(1)));
                }
                JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
                using (JsonDocument document = JsonDocument.Parse(state.ToBuffer(1, false), options))
                {
                    state.PushBoolean(true);
                    PushElement(state, document.RootElement);
                }
            }
            catch (Exception e)
            {
                state.PushBoolean(false);
                state.PushString("rapidjson.decode: " + e.Message);
            }
            return 2;
        }

        private static string ReadString(KeraLua.Lua state, int index)
        {
            return Encoding.UTF8.GetString(state.ToBuffer(index, false));
        }

        private static void WriteValue(KeraLua.Lua state, int index, Utf8JsonWriter writer, int depth)
        {
            index = state.AbsIndex(index);
            switch (state.Type(index))
            {
                case KeraLua.LuaType.None:
                case KeraLua.LuaType.Nil:
                    writer.WriteNullValue();
                    break;
                case KeraLua.LuaType.Boolean:
                    writer.WriteBooleanValue(state.ToBoolean(index));
                    break;
                case KeraLua.LuaType.Number:
                    // Utf8JsonWriter itself refuses NaN and infinities.
                    if (state.IsInteger(index))
                    {
                        writer.WriteNumberValue(state.ToInteger(index));
                    }
                    else
                    {
                        writer.WriteNumberValue(state.ToNumber(index));
                    }
                    break;
                case KeraLua.LuaType.String:
                    writer.WriteStringValue(ReadString(state, index));
                    break;
                case KeraLua.LuaType.Table:
                    WriteTable(state, index, writer, depth + 1);
                    break;
                default:
                    throw new InvalidOperationException("cannot encode a " + state.TypeName(state.Type(index)) + " value");
            }
        }

        // A table is written as an array when its keys are exactly 1..n (n > 0), otherwise as an object.
        private static void WriteTable(KeraLua.Lua state, int index, Utf8JsonWriter writer, int depth)
        {
            if (depth > MaxDepth || !state.CheckStack(4))
            {
                throw new InvalidOperationException("tables nested too deep (a cycle?)");
            }
            long length = state.RawLen(index);
            long count = 0;
            bool sequence = true;
            state.PushNil();
            while (state.Next(index))
            {
                count++;
                if (!state.IsInteger(-2) || state.ToInteger(-2) < 1 || state.ToInteger(-2) > length)
                {
                    sequence = false;
                }
                state.Pop(1);
            }
            if (sequence && count == length && length > 0)
            {
                writer.WriteStartArray();
                for (long i = 1; i <= length; i++)
                {
                    state.RawGetInteger(index, i);
                    WriteValue(state, -1, writer, depth);
                    state.Pop(1);
                }
                writer.WriteEndArray();
                return;
            }
            writer.WriteStartObject();
            state.PushNil();
            while (state.Next(index))
            {
                // Number keys are formatted here: lua_tolstring on a key would confuse lua_next.
                switch (state.Type(-2))
                {
                    case KeraLua.LuaType.String:
                        writer.WritePropertyName(ReadString(state, -2));
                        break;
                    case KeraLua.LuaType.Number:
                        writer.WritePropertyName(state.IsInteger(-2)
                            ? state.ToInteger(-2).ToString(CultureInfo.InvariantCulture)
                            : state.ToNumber(-2).ToString("R", CultureInfo.InvariantCulture));
                        break;
                    default:
                        throw new InvalidOperationException("cannot encode a table key of type " + state.TypeName(state.Type(-2)));
                }
                WriteValue(state, -1, writer, depth);
                state.Pop(1);
            }
            writer.WriteEndObject();
        }

        private static void PushElement(KeraLua.Lua state, JsonElement element)
        {
            if (!state.CheckStack(3))
            {
                throw new InvalidOperationException("JSON nested too deep");
            }
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    state.NewTable();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        state.PushBuffer(Encoding.UTF8.GetBytes(property.Name));
                        PushElement(state, property.Value);
                        state.RawSet(-3);
                    }
                    break;
                case JsonValueKind.Array:
                    state.NewTable();
                    long i = 1;
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        PushElement(state, item);
                        state.RawSetInteger(-2, i++);
                    }
                    break;
                case JsonValueKind.String:
                    state.PushBuffer(Encoding.UTF8.GetBytes(element.GetString()));
                    break;
                case JsonValueKind.Number:
                    if (element.TryGetInt64(out long integer))
                    {
                        state.PushInteger(integer);
                    }
                    else
                    {
                        state.PushNumber(element.GetDouble());
                    }
                    break;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    state.PushBoolean(element.GetBoolean());
                    break;
                default:
                    state.PushNil();
                    break;
            }
        }
    }
}

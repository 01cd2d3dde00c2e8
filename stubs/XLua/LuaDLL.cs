// Stand-in for xLua, written on NLua: the native-function delegate and the built-in rapidjson module.
using System;
using System.Buffers;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);

    public static class Lua
    {
        // convert(mode, value) returns (true, result) or (false, message); Lua raises the error, never C#.
        private const string RapidJsonCode = @"
    local convert = ...
    local function checked(mode)
        return function(value)
            local ok, result = convert(mode, value)
            if not ok then
                error(result, 2)
            end
            return result
        end
    end
    return { encode = checked('encode'), decode = checked('decode') }";

        // Static, so the GC never collects the delegate native Lua holds.
        private static readonly KeraLua.LuaFunction ConvertFunction = Convert;

        /// <summary>
        /// The module built here has only encode and decode, unlike the rapidjson library xLua
        /// builds in, which also offers load, dump, null, object and array.
        /// </summary>
        public static int LoadRapidJson(IntPtr L)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            state.LoadString(RapidJsonCode, "=rapidjson");
            state.PushCFunction(ConvertFunction);
            state.PCall(1, 1, 0);
            return 1;
        }

        private static int Convert(IntPtr L)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            string mode = state.ToString(1, false);
            try
            {
                if (mode == "encode")
                {
                    ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
                    JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
                    using (Utf8JsonWriter writer = new Utf8JsonWriter(buffer, options))
                    {
                        WriteValue(state, 2, writer);
                    }
                    state.PushBuffer(buffer.WrittenSpan.ToArray());
                }
                else
                {
                    using (JsonDocument document = JsonDocument.Parse(state.ToBuffer(2, false)))
                    {
                        PushElement(state, document.RootElement);
                    }
                }
                state.PushBoolean(true);
                state.Insert(-2);
            }
            catch (Exception e)
            {
                state.PushBoolean(false);
                state.PushString("rapidjson." + mode + ": " + e.Message);
            }
            return 2;
        }

        private static void WriteValue(KeraLua.Lua state, int index, Utf8JsonWriter writer)
        {
            index = state.AbsIndex(index);
            switch (state.Type(index))
            {
                case KeraLua.LuaType.Nil:
                    writer.WriteNullValue();
                    break;
                case KeraLua.LuaType.Boolean:
                    writer.WriteBooleanValue(state.ToBoolean(index));
                    break;
                case KeraLua.LuaType.Number when state.IsInteger(index):
                    writer.WriteNumberValue(state.ToInteger(index));
                    break;
                case KeraLua.LuaType.Number:
                    writer.WriteNumberValue(state.ToNumber(index));
                    break;
                case KeraLua.LuaType.String:
                    writer.WriteStringValue(state.ToBuffer(index, false));
                    break;
                case KeraLua.LuaType.Table:
                    WriteTable(state, index, writer);
                    break;
                default:
                    throw new InvalidOperationException("cannot encode a " + state.TypeName(index) + " value");
            }
        }

        // Keys exactly 1..n (n > 0) make an array, other tables an object.
        private static void WriteTable(KeraLua.Lua state, int index, Utf8JsonWriter writer)
        {
            long length = state.RawLen(index);
            long count = 0;
            bool sequence = length > 0;
            state.PushNil();
            while (state.Next(index))
            {
                count++;
                sequence = sequence && state.IsInteger(-2) && state.ToInteger(-2) >= 1 && state.ToInteger(-2) <= length;
                state.Pop(1);
            }
            if (sequence && count == length)
            {
                writer.WriteStartArray();
                for (long i = 1; i <= length; i++)
                {
                    state.RawGetInteger(index, i);
                    WriteValue(state, -1, writer);
                    state.Pop(1);
                }
                writer.WriteEndArray();
                return;
            }
            writer.WriteStartObject();
            state.PushNil();
            while (state.Next(index))
            {
                if (!state.IsStringOrNumber(-2))
                {
                    throw new InvalidOperationException("cannot encode a table key of type " + state.TypeName(-2));
                }
                // On a copy: lua_tolstring on a number key would confuse lua_next.
                state.PushCopy(-2);
                writer.WritePropertyName(state.ToBuffer(-1, false));
                state.Pop(1);
                WriteValue(state, -1, writer);
                state.Pop(1);
            }
            writer.WriteEndObject();
        }

        private static void PushElement(KeraLua.Lua state, JsonElement element)
        {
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
                case JsonValueKind.Number when element.TryGetInt64(out long integer):
                    state.PushInteger(integer);
                    break;
                case JsonValueKind.Number:
                    state.PushNumber(element.GetDouble());
                    break;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    state.PushBoolean(element.GetBoolean());
                    break;
                default:
                    // A JSON null decodes to nil in this stub, whereas the rapidjson library
                    // decodes it to its rapidjson.null placeholder.
                    state.PushNil();
                    break;
            }
        }
    }
}

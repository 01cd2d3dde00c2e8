// Stand-in for xLua, written on NLua: the code-generation markers, which have no effect here.
using System;

namespace XLua
{
    public enum GenFlag
    {
        No = 0
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate)]
    public class LuaCallCSharpAttribute : Attribute
    {
        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
            Flag = flag;
        }

        public GenFlag Flag { get; }
    }
}

// Small replacement of xLua's LuaEnv and ObjectTranslator (not its code): a new LuaEnv runs the
// initers that generated code registered. No Lua runs here.
using System;
using System.Collections.Generic;

namespace XLua
{
    public class ObjectTranslator
    {
    }

    public class LuaEnv
    {
        static readonly List<Action<LuaEnv, ObjectTranslator>> initers = new List<Action<LuaEnv, ObjectTranslator>>();
        readonly ObjectTranslator translator = new ObjectTranslator();

        public LuaEnv()
        {
            foreach (var init in initers) init(this, translator);
        }

        public static void AddIniter(Action<LuaEnv, ObjectTranslator> initer) => initers.Add(initer);
    }
}

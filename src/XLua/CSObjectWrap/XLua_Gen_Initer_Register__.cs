/*
 * The static constructor registers Init, which is empty, as a LuaEnv initializer.
 */
namespace XLua.CSObjectWrap
{
    public class XLua_Gen_Initer_Register__
    {
        static void Init(LuaEnv luaenv, ObjectTranslator translator)
        {
        }

        static XLua_Gen_Initer_Register__()
        {
            LuaEnv.AddIniter(Init);
        }
    }
}

using LuaInterface;

/// <summary>
/// Registers the game's Lua bindings; each Wrap builds its table under its namespace path.
/// </summary>
public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        FilterHelperWrap.Register(L);
        FlickerObjWrap.Register(L);
        GlobalSettingsWrap.Register(L);
        InfinityGridLayoutGroupWrap.Register(L);
        System_GuidWrap.Register(L);
        DG_Tweening_Plugins_Options_ColorOptionsWrap.Register(L);
    }
}

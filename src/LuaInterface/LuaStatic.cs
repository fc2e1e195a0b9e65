/*
 * Shared declarations with no logic: Lua interop delegates, enums and flag constants, plus Spine
 * runtime enums, update and texture-loader contracts, and Unity-side component interfaces and
 * delegates.
 */
namespace LuaInterface
{
    public enum EventOp
    {
        None,
        Add,
        Sub,
    }

    /// <summary>
    /// Matches the Lua C API function shape: it receives the lua_State pointer and returns how many
    /// results it pushed.
    /// </summary>
    public delegate int LuaCSFunction(System.IntPtr luaState);

    public delegate void LuaHook(System.IntPtr L, ref Lua_Debug ar);

    /// <summary>
    /// Numbered like the Lua C API thread status codes; success (0) has no member.
    /// </summary>
    public enum LuaThreadStatus
    {
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5,
    }

    /// <summary>
    /// Distinct bits, so the flags can be OR'd together.
    /// </summary>
    public static class ToLuaFlags
    {
        public const int INDEX_ERROR = 0x1;
        public const int USE_INT64 = 0x2;
    }
}

namespace Spine
{
    public enum BlendMode
    {
        Normal, Additive, Multiply, Screen
    }

    public interface IConstraint : IUpdatable
    {
        int Order { get; }
    }

    public interface IUpdatable
    {
        void Update();
    }

    public enum MixDirection
    {
        In, Out
    }

    public enum MixPose
    {
        Setup, Current, CurrentLayered
    }

    public enum PositionMode
    {
        Fixed, Percent
    }

    public enum RotateMode
    {
        Tangent, Chain, ChainScale
    }

    public enum SpacingMode
    {
        Length, Fixed, Percent
    }

    public interface TextureLoader
    {
        void Load(AtlasPage page, string path);
        void Unload(object texture);
    }

    public enum TextureWrap
    {
        MirroredRepeat, ClampToEdge, Repeat
    }

    /// <summary>
    /// The named values combine bits: OnlyTranslation 7 = 1|2|4 and NoScaleOrReflection 6 = 2|4.
    /// </summary>
    [System.Flags]
    public enum TransformMode
    {
        Normal = 0, OnlyTranslation = 7, NoRotationOrReflection = 1, NoScale = 2, NoScaleOrReflection = 6
    }
}

namespace Spine.Unity
{
    public interface IAnimationStateComponent
    {
        AnimationState AnimationState { get; }
    }

    public interface ISkeletonAnimation
    {
        event UpdateBonesDelegate UpdateLocal;
        event UpdateBonesDelegate UpdateWorld;
        event UpdateBonesDelegate UpdateComplete;
        void LateUpdate();
        Skeleton Skeleton { get; }
    }

    public interface ISkeletonComponent
    {
        SkeletonDataAsset SkeletonDataAsset { get; }
        Skeleton Skeleton { get; }
    }

    /// <summary>
    /// UpdateBonesDelegate receives the ISkeletonAnimation raising UpdateLocal, UpdateWorld or
    /// UpdateComplete.
    /// </summary>
    public delegate void MeshGeneratorDelegate(MeshGenerator meshGenerator);
    public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);
}

namespace Spine.Unity.Examples
{
    public enum SpineBeginnerBodyState
    {
        Idle,
        Running,
        Jumping
    }
}

/*
 * Single-method contract; implementers do per-tick work in TimerUpdate.
 */
namespace LuaFramework {
    public interface ITimerBehaviour {
        void TimerUpdate();
    }
}

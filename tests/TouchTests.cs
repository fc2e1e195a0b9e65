/*
 * Checks how TouchManager relays EasyTouch gestures to Lua modules. Rig starts Lua with modules A
 * and B, whose On_ handlers all log module, event and touchCount, and then adds the manager.
 * Listen registers or removes a module for listener kinds through TouchManager.instance, and Raise
 * fires gestures by name. The tests show which events reach which kind, and how the finger count,
 * the picked object, removal or disabling stops them.
 */
using System.Linq;
using HedgehogTeam.EasyTouch;
using LuaFramework;
using UnityEngine;
using Xunit;

public class TouchTests
{
    // Lua modules A and B: any On_<event>(gesture) records "A.On_<event><touchCount>".
    static TouchManager Rig()
    {
        // T.listen looks the method up by name on the instance and calls it with the module, so
        // one helper covers adding and removing each kind.
        LuaRig.Start(@"local function mod(n) return setmetatable({}, {__index = function(_, k)
    return function(g) L[#L + 1] = n .. '.' .. k .. g.touchCount end end}) end
A = mod('A') B = mod('B')
function T.listen(name, module) TouchManager.instance[name](TouchManager.instance, module) end");
        return new GameObject("touch").AddComponent<TouchManager>();
    }

    // Calls TouchManager.instance:<verb><kind>EventListener(module) from Lua for each kind.
    static void Listen(string verb, string module, string kinds = "Touch 2Fingers Pinch LongTap SampleTap")
    {
        // For example, verb add with kind Pinch calls addPinchEventListener.
        foreach (string k in kinds.Split(' ')) Util.CallMethod("T", "listen", verb + k + "EventListener", module);
    }

    static void Raise(string events, int fingers, GameObject picked)
    {
        foreach (string e in events.Split(' '))
            EasyTouch.RaiseEvent("On_" + e, new Gesture { touchCount = fingers, pickedObject = picked });
    }

    [Fact]
    public void EachListenerKindGetsItsEvents()
    {
        TouchManager tm = Rig();
        // Touch is added twice for A, yet each touch event is logged only once.
        Listen("add", "A", "Touch Touch Pinch SampleTap");
        Listen("add", "B", "2Fingers LongTap");
        // The SampleTap listener kind receives the SimpleTap event.
        string[] got = ("A.TouchStart A.TouchDown A.TouchUp A.DragStart A.Drag A.DragEnd B.TouchStart2Fingers B.Cancel2Fingers "
            + "B.DragStart2Fingers B.Drag2Fingers B.DragEnd2Fingers A.PinchIn A.PinchOut A.PinchEnd B.LongTapStart B.LongTapEnd A.SimpleTap").Split(' ');
        // Substring(2) drops the module prefix to give the event name; the expected log puts "On_"
        // back after it and appends touchCount 1.
        Raise(string.Join(" ", got.Select(e => e.Substring(2))), 1, tm.gameObject);
        Assert.Equal(string.Join(";", got.Select(e => e.Insert(2, "On_") + 1)), LuaRig.Log());
    }

    [Fact]
    public void MoreFingersOrAnotherPickedObjectAreSkipped()
    {
        TouchManager tm = Rig();
        Listen("add", "A", "Touch LongTap 2Fingers");
        // With two fingers none of these one-finger handlers fire, LongTap included.
        Raise("TouchStart TouchDown TouchUp DragStart Drag DragEnd LongTapStart LongTapEnd", 2, tm.gameObject);
        Assert.Equal("", LuaRig.Log());
        // With another picked object, only TouchUp still arrives; TouchDown, Drag and Drag2Fingers
        // are dropped.
        Raise("TouchDown Drag Drag2Fingers TouchUp", 1, new GameObject("other"));
        Assert.Equal("A.On_TouchUp1", LuaRig.Log());
    }

    [Fact]
    public void RemovedListenersAndADisabledManagerGetNothing()
    {
        TouchManager tm = Rig();
        Listen("add", "A");
        Listen("add", "B", "Touch");
        // Removing A from all five kinds leaves only B's Touch listener, so TouchUp is the one
        // event logged.
        Listen("remove", "A");
        Raise("TouchUp DragEnd2Fingers PinchEnd LongTapEnd SimpleTap", 1, tm.gameObject);
        Assert.Equal("B.On_TouchUp1", LuaRig.Log());
        // A disabled manager relays nothing, even to listeners still registered.
        tm.enabled = false;
        Raise("TouchUp", 1, tm.gameObject);
        Assert.Equal("", LuaRig.Log());
    }
}

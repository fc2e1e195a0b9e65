/*
 * Forwards EasyTouch gestures to Lua. Callers register Lua object names into one of five lists.
 * Each gesture handler calls the method with its own name on every registered name through
 * LuaFramework.Util.CallMethod, passing the gesture along. Handlers are hooked to the static
 * EasyTouch events in OnEnable and unhooked in OnDisable, so nothing is forwarded while the
 * component is disabled. The one-finger touch, drag and long-tap handlers drop gestures with more
 * than one touch, and the down and drag handlers also require this GameObject to be the picked
 * object.
 */
using UnityEngine;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;

/// <summary>
/// iOS/Android触控接口
/// luafunc
/// addSampleTapEventListener->On_SimpleTap
/// 
/// addLongTapEventListener->On_LongTapStart + On_LongTapEnd
/// 
/// addTouchEventListener->On_TouchStart + On_TouchDown + On_TouchUp + On_DragStart + On_Drag + On_DragEnd
///
/// add2FingersEventListener->On_TouchStart2Fingers + On_Cancel2Fingers + On_DragStart2Fingers + On_Drag2Fingers + On_DragEnd2Fingers
///
/// addPinchEventListener->On_PinchIn + On_PinchOut + On_PinchEnd
/// </summary>
public class TouchManager : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each TouchManager as it wakes, so with several in a scene the latest one
    /// wins.
    /// </summary>
    public static TouchManager instance;
    /// <summary>
    /// Each list holds the Lua names for one listener group. Adding an existing name does nothing,
    /// so each name is called once per event; removing an absent name does nothing.
    /// </summary>
    private List<string> touchEvents;
    private List<string> drag2FingersEvents;
    private List<string> pinchEvents;
    private List<string> longTapEvents;
    private List<string> sampleTapEvents;

    private bool startSingleFinger = false;
    private int dragIndex = 0;

    private Vector2 gestureMovePos = Vector2.zero;
    private bool canSingleFinger = true;

    #region 初始化以及事件注册移除
    /// <summary>
    /// The lists are created here, and Awake runs before OnEnable hooks the events, so handlers
    /// never see null lists. Any add or remove call must come after Awake.
    /// </summary>
    void Awake()
    {
        touchEvents = new List<string>();
        drag2FingersEvents = new List<string>();
        pinchEvents = new List<string>();
        longTapEvents = new List<string>();
        sampleTapEvents = new List<string>();

        instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        // Every handler hooked here needs a matching unhook in OnDisable, or the static events
        // keep calling a disabled or destroyed component.
        EasyTouch.On_TouchStart2Fingers += On_TouchStart2Fingers;
        EasyTouch.On_Cancel2Fingers += On_Cancel2Fingers;        
       
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_DragStart += On_DragStart;
        EasyTouch.On_Drag += On_Drag;
        EasyTouch.On_DragEnd += On_DragEnd;     
       
        EasyTouch.On_DragStart2Fingers += On_DragStart2Fingers;
        EasyTouch.On_Drag2Fingers += On_Drag2Fingers;
        EasyTouch.On_DragEnd2Fingers += On_DragEnd2Fingers; 

        EasyTouch.On_PinchIn += On_PinchIn;
        EasyTouch.On_PinchOut += On_PinchOut;
        EasyTouch.On_PinchEnd += On_PinchEnd;
         
        EasyTouch.On_SimpleTap += On_SimpleTap;
        EasyTouch.On_LongTapStart += On_LongTapStart;
        EasyTouch.On_LongTapEnd += On_LongTapEnd;
    }

    void OnDisable()
    {
        // Unhooking keeps the static events from holding this component once it is disabled;
        // enabling it again rehooks through OnEnable.
        EasyTouch.On_TouchStart -= On_TouchStart;         
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_DragStart -= On_DragStart;
        EasyTouch.On_Drag -= On_Drag;
        EasyTouch.On_DragEnd -= On_DragEnd;

        EasyTouch.On_TouchStart2Fingers -= On_TouchStart2Fingers;
        EasyTouch.On_Cancel2Fingers -= On_Cancel2Fingers;
               
        EasyTouch.On_DragStart2Fingers -= On_DragStart2Fingers;
        EasyTouch.On_Drag2Fingers -= On_Drag2Fingers;
        EasyTouch.On_DragEnd2Fingers -= On_DragEnd2Fingers;

        EasyTouch.On_PinchIn -= On_PinchIn;
        EasyTouch.On_PinchOut -= On_PinchOut;
        EasyTouch.On_PinchEnd -= On_PinchEnd;
       
        EasyTouch.On_SimpleTap -= On_SimpleTap;
        EasyTouch.On_LongTapStart -= On_LongTapStart;
        EasyTouch.On_LongTap -= On_LongTap;
        EasyTouch.On_LongTapEnd -= On_LongTapEnd;
    }

    /// <summary>
    /// A registered Lua object must define a method for each event in its group: On_TouchStart,
    /// On_TouchDown, On_TouchUp, On_DragStart, On_Drag and On_DragEnd for this list.
    /// </summary>
    public void addTouchEventListener(string luaname)
    {
        if (!touchEvents.Contains(luaname))
        {
            touchEvents.Add(luaname);
        }
    }

    public void removeTouchEventListener(string luaname)
    {
        // List.Remove deletes only the first match; since adding skips duplicates, that removes
        // the name entirely.
        touchEvents.Remove(luaname);
    }

    /// <summary>
    /// Names here receive On_TouchStart2Fingers, On_Cancel2Fingers, On_DragStart2Fingers,
    /// On_Drag2Fingers and On_DragEnd2Fingers.
    /// </summary>
    public void add2FingersEventListener(string luaname)
    {
        if (!drag2FingersEvents.Contains(luaname))
        {
            drag2FingersEvents.Add(luaname);
        }
    }

    public void remove2FingersEventListener(string luaname)
    {
        drag2FingersEvents.Remove(luaname);
    }

    /// <summary>
    /// Names here receive On_PinchIn, On_PinchOut and On_PinchEnd.
    /// </summary>
    public void addPinchEventListener(string luaname)
    {
        if (!pinchEvents.Contains(luaname))
        {
            pinchEvents.Add(luaname);
        }
    }

    public void removePinchEventListener(string luaname)
    {
        pinchEvents.Remove(luaname);
    }

    /// <summary>
    /// Names here receive On_LongTapStart and On_LongTapEnd from the hooked events.
    /// </summary>
    public void addLongTapEventListener(string luaname)
    {

        if (!longTapEvents.Contains(luaname))
        {
            longTapEvents.Add(luaname);
        }
    }

    public void removeLongTapEventListener(string luaname)
    {
        longTapEvents.Remove(luaname);
    }

    /// <summary>
    /// Names here receive On_SimpleTap only.
    /// </summary>
    public void addSampleTapEventListener(string luaname)
    {
        if (!sampleTapEvents.Contains(luaname))
        {
            sampleTapEvents.Add(luaname);
        }
    }

    public void removeSampleTapEventListener(string luaname)
    {
        sampleTapEvents.Remove(luaname);
    }
    #endregion  


    #region 触控

    /// <summary>
    /// Handles the 1 fingers.
    /// </summary>
    /// <param name="gesture">Gesture.</param>    
    public void On_TouchStart(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        // Gestures with two or more touches are left to the two-finger handlers; the same guard
        // appears in every one-finger and long-tap handler.
        if (gesture.touchCount > 1)
        {
            return;
        }
        // The loop reads Count on each pass, so a name added from Lua during dispatch is called in
        // the same pass. A removal shifts later names down by one, so the name after it can be
        // skipped for this event.
        if (touchEvents.Count > 0)
        {
            for (int i = 0; i < touchEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(touchEvents[i], "On_TouchStart", gesture);
            }
        }
    }

    void On_TouchDown(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        // Down events go to Lua only when EasyTouch picked this GameObject. A press elsewhere
        // still sends On_TouchStart and On_TouchUp, but no On_TouchDown.
        if (gesture.pickedObject != this.gameObject)
        {
            return;
        }
        if (gesture.touchCount > 1)
        {
            return;
        }
        if (touchEvents.Count > 0)
        {
            for (int i = 0; i < touchEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(touchEvents[i], "On_TouchDown", gesture);
            }
        }
    }

    void On_TouchUp(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        if (gesture.touchCount > 1)
        {
            return;
        }    
        if (touchEvents.Count > 0)
        {
            for (int i = 0; i < touchEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(touchEvents[i], "On_TouchUp", gesture);
            }
        }
    }

    public void On_DragStart(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        // The counter is raised before the touch-count guard, so it also counts multi-finger drag
        // starts.
        dragIndex++;
        if (gesture.touchCount > 1)
        {
            return;
        }
        if (touchEvents.Count > 0)
        {
            for (int i = 0; i < touchEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(touchEvents[i], "On_DragStart", gesture);
            }
        }
    }

    void On_Drag(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        // Like On_TouchDown, drag updates require this GameObject to be picked, while drag start
        // and end are forwarded wherever the drag happens.
        if (gesture.pickedObject != this.gameObject)
        {
            return;
        }
        if (gesture.touchCount > 1)
        {
            return;
        }
        
        if (touchEvents.Count > 0)
        {
            for (int i = 0; i < touchEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(touchEvents[i], "On_Drag", gesture);
            }
        }
    }

    void On_DragEnd(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        if (gesture.touchCount > 1)
        {
            return;
        }       
        if (touchEvents.Count > 0)
        {
            for (int i = 0; i < touchEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(touchEvents[i], "On_DragEnd", gesture);
            }
        }
    }
    #endregion 

    #region 2触控
    void On_TouchStart2Fingers(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        // Two-finger start, cancel, drag start and drag end are forwarded with no touch-count or
        // picked-object check.
        if (drag2FingersEvents.Count > 0)
        {
            for (int i = 0; i < drag2FingersEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(drag2FingersEvents[i], "On_TouchStart2Fingers", gesture);
            }
        }
    }

    void On_Cancel2Fingers(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        if (drag2FingersEvents.Count > 0)
        {
            for (int i = 0; i < drag2FingersEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(drag2FingersEvents[i], "On_Cancel2Fingers", gesture);
            }
        }
    }

    void On_DragStart2Fingers(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        if (drag2FingersEvents.Count > 0)
        {
            for (int i = 0; i < drag2FingersEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(drag2FingersEvents[i], "On_DragStart2Fingers", gesture);
            }
        }
    }

    void On_Drag2Fingers(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        // Of the two-finger handlers, only the drag update requires this GameObject to be the
        // picked object.
        if (gesture.pickedObject != this.gameObject)
        {
            return;
        }
        if (drag2FingersEvents.Count > 0)
        {
            for (int i = 0; i < drag2FingersEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(drag2FingersEvents[i], "On_Drag2Fingers", gesture);
            }
        }
    }

    void On_DragEnd2Fingers(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        if (drag2FingersEvents.Count > 0)
        {
            for (int i = 0; i < drag2FingersEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(drag2FingersEvents[i], "On_DragEnd2Fingers", gesture);
            }
        }
    }
    #endregion   

    #region 双指

    void On_PinchIn(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        // Pinch in, out and end all go to pinchEvents with no filtering; the direction reaches Lua
        // only through the method name.
        if (pinchEvents.Count > 0)
        {
            for (int i = 0; i < pinchEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(pinchEvents[i], "On_PinchIn", gesture);
            }
        }
    }

    void On_PinchOut(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        if (pinchEvents.Count > 0)
        {
            for (int i = 0; i < pinchEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(pinchEvents[i], "On_PinchOut", gesture);
            }
        }
    }

    void On_PinchEnd(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        if (pinchEvents.Count > 0)
        {
            for (int i = 0; i < pinchEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(pinchEvents[i], "On_PinchEnd", gesture);
            }
        }
    }

    public void On_LongTapStart(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        // Long-tap start and end ignore multi-finger touches, like the one-finger handlers.
        if (gesture.touchCount > 1)
        {
            return;
        }
        if (longTapEvents.Count > 0)
        {
            for (int i = 0; i < longTapEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(longTapEvents[i], "On_LongTapStart", gesture);
            }
        }
    }

    void On_LongTap(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        if (longTapEvents.Count > 0)
        {
            for (int i = 0; i < longTapEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(longTapEvents[i], "On_LongTap", gesture);
            }
        }
    }

    void On_LongTapEnd(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        if (gesture.touchCount > 1)
        {
            return;
        }
        if (longTapEvents.Count > 0)
        {
            for (int i = 0; i < longTapEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(longTapEvents[i], "On_LongTapEnd", gesture);
            }
        }
    }
    #endregion  

    public void On_DoubleTap(HedgehogTeam.EasyTouch.Gesture gesture)
    {
    }



    void On_SimpleTap(HedgehogTeam.EasyTouch.Gesture gesture)
    {        
        // Simple taps reach sampleTapEvents without any touch-count or picked-object filtering.
        if (sampleTapEvents.Count > 0)
        {
            for (int i = 0; i < sampleTapEvents.Count; i++)
            {
                LuaFramework.Util.CallMethod(sampleTapEvents[i], "On_SimpleTap", gesture);
            }
        }
    }
}

// Stands in for the EasyTouch plug-in: no gestures are recognised here; the device side (the host)
// delivers each gesture through EasyTouch.RaiseEvent.
using System;
using System.Reflection;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int touchCount;
        public GameObject pickedObject;
    }

    public class EasyTouch
    {
        // One handler type serves every event.
        public delegate void GestureHandler(Gesture gesture);

        public static event GestureHandler On_TouchStart, On_TouchDown, On_TouchUp;
        public static event GestureHandler On_DragStart, On_Drag, On_DragEnd;
        public static event GestureHandler On_TouchStart2Fingers, On_Cancel2Fingers;
        public static event GestureHandler On_DragStart2Fingers, On_Drag2Fingers, On_DragEnd2Fingers;
        public static event GestureHandler On_PinchIn, On_PinchOut, On_PinchEnd;
        public static event GestureHandler On_SimpleTap, On_LongTapStart, On_LongTap, On_LongTapEnd;

        // Host call: raises the event of that name (e.g. "On_Drag") with the gesture.
        public static void RaiseEvent(string eventName, Gesture gesture)
        {
            FieldInfo field = typeof(EasyTouch).GetField(eventName, BindingFlags.Static | BindingFlags.NonPublic);
            if (field == null) throw new ArgumentException("No EasyTouch event " + eventName);
            GestureHandler handler = (GestureHandler)field.GetValue(null);
            if (handler != null) handler(gesture);
        }
    }
}

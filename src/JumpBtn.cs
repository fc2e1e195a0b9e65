/*
 * Relays a pointer press on this object to the registered Lua function, passing the object itself
 * as the only argument.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JumpBtn : MonoBehaviour, IPointerDownHandler
{
    public VoidDelegate onPress;
    public LuaInterface.LuaFunction onLuaPointerDown;

    public void addLuaPointerDown(LuaInterface.LuaFunction luafunc)
    {
        // Replaces any earlier callback, so only one is kept.
        onLuaPointerDown = luafunc;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onLuaPointerDown != null)
        {
            onLuaPointerDown.Call(gameObject);
        }
    }

    public delegate void VoidDelegate(GameObject go);
}

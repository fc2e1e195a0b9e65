using UnityEngine;
using UnityEngine.EventSystems;
using LuaInterface;

// A button that hands a click to its C# delegate, and click, press and release to Lua functions, each
// with the button's gameObject.
public class UIButton : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public VoidDelegate onClick;
    LuaFunction onLuaClick;
    LuaFunction onLuaPointerDown;
    LuaFunction onLuaRelease;

    // Registering again replaces the previous callback.
    public void addLuaClick(LuaFunction luafunc)
    {
        onLuaClick = luafunc;
    }

    public void addLuaPointerDown(LuaFunction luafunc)
    {
        onLuaPointerDown = luafunc;
    }

    public void addLuaRelease(LuaFunction luafunc)
    {
        onLuaRelease = luafunc;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) onClick(gameObject);
        if (onLuaClick != null) onLuaClick.Call(gameObject);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onLuaPointerDown != null) onLuaPointerDown.Call(gameObject);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onLuaRelease != null) onLuaRelease.Call(gameObject);
    }

    public delegate void VoidDelegate(GameObject go);
}

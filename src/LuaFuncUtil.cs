/*
 * Static helpers called from Lua: they attach Lua callbacks to UI components on a given
 * GameObject, start or stop FlickerObj pulsing, draw random integers from one lazily seeded shared
 * generator, and wrap a few Unity, physics, DOTween and encoding calls.
 */
using UnityEngine;
using DG.Tweening;
using LuaInterface;
using LuaFramework;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using System.Security.Cryptography;
using System.Text;

public class LuaFuncUtil
{
    private static System.Random random = null;
    public LuaFuncUtil() { }

    #region ugui按键相关函数

    //--- 为button添加obj触摸事件 ---//
    public static void AddUIButtonOnclick(GameObject go, LuaFunction luafunc)
    {
        // The GameObject must carry a UIButton; otherwise GetComponent returns null and the call
        // throws.
        UIButton uibtn = go.GetComponent<UIButton>();
        uibtn.addLuaClick(luafunc);
    }

    //--- 为obj触摸按下时添加事件 ---//
    public static void AddUIButtonOnPress(GameObject go, LuaFunction luafunc)
    {
        UIButton uibtn = go.GetComponent<UIButton>();
        uibtn.addLuaPointerDown(luafunc);
    }

    //--- 为obj触摸重置时添加事件 ---//
    public static void AddUIButtonOnRelease(GameObject go, LuaFunction luafunc)
    {
        UIButton uibtn = go.GetComponent<UIButton>();
        uibtn.addLuaRelease(luafunc);
    }
    #endregion

    #region 跳转按键相关函数
    //--- 为obj触摸按下时添加事件 ---//
    public static void AddJumpButtonOnPress(GameObject go, LuaFunction luafunc)
    {
        JumpBtn uibtn = go.GetComponent<JumpBtn>();
        uibtn.addLuaPointerDown(luafunc);
    }
    #endregion

    //--- 开始闪动 ---//
    public static void StartFlicker(GameObject go)
    {
        FlickerObj flickerBtn = go.GetComponent<FlickerObj>();
        // A missing component converts to false, so objects without FlickerObj are ignored.
        if (flickerBtn)
            flickerBtn.StartFicker();
    }

    /// <summary>
    /// Next excludes max, so GetRandomInt(1, 4) yields 1, 2 or 3; the generator is created on first
    /// use and shared by all later calls.
    /// </summary>
    public static int GetRandomInt(int min, int max)
    {
        if (random == null)
        {
            random = new System.Random(GetRandomSeed());
        }
        return random.Next(min, max);
    }

    static private int GetRandomSeed()
    {
        // Four cryptographic random bytes become the int seed, which may be negative.
        byte[] bytes = new byte[4];
        RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
        rng.GetBytes(bytes);
        return BitConverter.ToInt32(bytes, 0);
    }


    //--- 停止闪动 ---//
    public static void StopFlicker(GameObject go)
    {
        FlickerObj flickerBtn = go.GetComponent<FlickerObj>();
        if (flickerBtn)
            flickerBtn.StopFicker();
    }

    public static Rect CreateRect(float x, float y, float width, float height)
    {
        return new Rect(x, y, width, height);
    }

    public static Sprite SpriteCreate(Texture2D tex, float width, float height)
    {
        // The rectangle starts at the texture origin and the pivot is the sprite centre.
        return Sprite.Create(tex, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
    }

    //--- 为滚动栏添加回调 ---//
    public static void AddScrollRectCallback(GameObject go, LuaFunction luafunc)
    {
        InfinityGridLayoutGroup grid = go.GetComponent<InfinityGridLayoutGroup>();
        grid.addLuaCallback(luafunc);
    }

    //--- 为输入栏添加编辑完成事件 ---//
    public static void SetInputEndEditListener(GameObject go, LuaFunction luafunc)
    {
        InputField inputField = go.GetComponent<InputField>();
        // Each call adds another listener, so calling twice makes the Lua function run twice per
        // edit end.
        inputField.onEndEdit.AddListener(delegate(string inputText) { luafunc.Call(inputText); });
    }

    public static int GetCharLen(string trim)
    {
        // Counts bytes in the platform default encoding, not characters, so a non-ASCII character
        // can count as more than one.
        byte[] bytes = System.Text.Encoding.Default.GetBytes(trim);
        return bytes.Length;
    }

    //--- 获得投射线碰撞 ---//
    public static RaycastHit PhysicsLinecast(Vector3 start, Vector3 end, int layerMask)
    {
        RaycastHit raycasthit;
        // The hit result is ignored; with no hit the returned struct is default, so callers can
        // test its collider for null.
        Physics.Linecast(start, end, out raycasthit, layerMask);
        return raycasthit;
    }

    #region Dotween相关函数
    public static Tweener PlayShakeScaleAnim(Transform shakeTrans, float duration, Vector3 strength)
    {
        return shakeTrans.DOShakeScale(duration, strength);
    }
    #endregion

    #region 编码相关函数
    public static string EncodingUTF8(TextAsset assetData)
    {
        return Encoding.UTF8.GetString(assetData.bytes); //将此二进制转换为UTF-8编码字符串
    }
    #endregion
}

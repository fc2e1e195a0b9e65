/*
 * Covers LuaFuncUtil helpers and a set of small UI and effect components. LuaRig writes a Main.lua
 * in which T.f(tag) returns a function that logs the tag and its arguments, GameObjects by name,
 * and T.log returns the log joined by semicolons and empties it; PlatformTests and TouchTests use
 * it as well. Each test starts a fresh world, builds its objects by hand, advances frames with
 * World.Frames and asserts on positions, scales, colours or the Lua log.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Starts the framework with a Main.lua: T.f(tag) makes a function that records its call, T.log() takes the record.
static class LuaRig
{
    public static void Start(string extra = "")
    {
        World.Start();
        // Main.lua goes into luaResDir for the framework to load at start, and extra comes after
        // the helpers so it can use T and L.
        Directory.CreateDirectory(LuaConst.luaResDir);
        File.WriteAllText(Path.Combine(LuaConst.luaResDir, "Main.lua"), @"L = {} T = {}
function Main() end
function T.f(tag) return function(...) local t = {tag}
    for _, v in ipairs({...}) do t[#t + 1] = type(v) == 'userdata' and v.name or tostring(v) end
    L[#L + 1] = table.concat(t, ' ') end end
function T.log() local s = table.concat(L, ';') L = {} return s end
" + extra);
        // Adding Main and running one frame starts the framework, after which Util.CallMethod can
        // reach T.
        new GameObject("Main").AddComponent<Main>();
        World.Frames(1);
    }
    /// <summary>
    /// Gives C# a logging Lua callback to hand to APIs that take a LuaFunction.
    /// </summary>
    public static LuaFunction F(string tag) => (LuaFunction)Util.CallMethod("T", "f", tag)[0];
    public static string Log() => (string)Util.CallMethod("T", "log")[0];
}

public class UiTests
{
    static GameObject Ui(string name, params System.Type[] types)
    {
        // RectTransform comes first so UI components added afterwards find it.
        GameObject go = new GameObject(name, typeof(RectTransform));
        foreach (System.Type t in types) go.AddComponent(t);
        return go;
    }

    [Fact]
    public void LuaCallbacksOfButtonsAndInputField()
    {
        LuaRig.Start(@"function T.make() local go, U = UnityEngine.GameObject.New('btn'), LuaFuncUtil
  for _, c in ipairs({UIButton, JumpBtn, UnityEngine.UI.InputField}) do go:AddComponent(typeof(c)) end
  U.AddUIButtonOnclick(go, T.f('click')) U.AddUIButtonOnPress(go, T.f('down')) U.AddUIButtonOnRelease(go, T.f('up'))
  U.AddJumpButtonOnPress(go, T.f('jump')) U.SetInputEndEditListener(go, T.f('edit'))
  return go end");
        GameObject go = (GameObject)Util.CallMethod("T", "make")[0];
        PointerEventData p = new PointerEventData(null);
        // Pointer down triggers both the press and the jump callbacks, in that order, ahead of up
        // and click.
        ExecuteEvents.Execute(go, p, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(go, p, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(go, p, ExecuteEvents.pointerClickHandler);
        go.GetComponent<InputField>().text = "hi";
        // Deactivating the field ends editing, which calls the end-edit listener with the text.
        go.GetComponent<InputField>().DeactivateInputField();
        Assert.Equal("down btn;jump btn;up btn;click btn;edit hi", LuaRig.Log());
    }

    [Fact]
    public void LuaFuncUtilHelpers()
    {
        World.Start();
        // 200 draws of GetRandomInt(3, 6) yield exactly 3, 4 and 5, so 6 is excluded.
        Assert.Equal(new[] { 3, 4, 5 }, Enumerable.Range(0, 200).Select(i => LuaFuncUtil.GetRandomInt(3, 6)).Distinct().OrderBy(v => v));
        Assert.Equal(new Rect(1, 2, 3, 4), LuaFuncUtil.CreateRect(1, 2, 3, 4));
        // The pivot of a 64 x 32 sprite is its centre in pixels, (32, 16).
        Assert.Equal(new Vector2(32, 16), LuaFuncUtil.SpriteCreate(new Texture2D(64, 32), 64, 32).pivot);
        // The 5 equals the UTF-8 byte count, 1 + 1 + 3.
        Assert.Equal(5, LuaFuncUtil.GetCharLen("ab中"));
        Assert.Equal("ab中", LuaFuncUtil.EncodingUTF8(new TextAsset(System.Text.Encoding.UTF8.GetBytes("ab中"))));

        GameObject box = new GameObject("box") { layer = 8 };
        box.transform.position = new Vector3(0, 0, 10);
        box.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        // A box of size 2 centred at z = 10 has its near face at z = 9, where the line from the
        // origin hits it.
        RaycastHit hit = LuaFuncUtil.PhysicsLinecast(Vector3.zero, new Vector3(0, 0, 20), 1 << 8);
        Assert.Equal(box, hit.collider.gameObject);
        Assert.Equal(9f, hit.point.z, 3);
        // The box is on layer 8, so a mask for layer 9 misses it.
        Assert.Null(LuaFuncUtil.PhysicsLinecast(Vector3.zero, new Vector3(0, 0, 20), 1 << 9).collider);
        // A line ending at z = 5 stops short of the face at z = 9.
        Assert.Null(LuaFuncUtil.PhysicsLinecast(Vector3.zero, new Vector3(0, 0, 5), 1 << 8).collider);

        // After half the one-second duration the scale is still off one, and after the full second
        // it is exactly one again.
        LuaFuncUtil.PlayShakeScaleAnim(box.transform, 1f, Vector3.one * 0.5f);
        World.Frames(2, 0.25f);
        Assert.NotEqual(Vector3.one, box.transform.localScale);
        World.Frames(2, 0.25f);
        Assert.Equal(Vector3.one, box.transform.localScale);
    }

    [Fact]
    public void FlickerPulsesWithoutStackingAndStops()
    {
        World.Start();
        GameObject go = new GameObject("f");
        go.AddComponent<FlickerObj>();
        // FlickerObj sets the x scale to 0.8 as soon as it is added.
        Assert.Equal(0.8f, go.transform.localScale.x);
        World.Frames(2, 0.25f);
        // Half a second after StartFlicker the x scale is 1.2, and one second after that it is
        // back to 0.8.
        LuaFuncUtil.StartFlicker(go);
        World.Frames(2, 0.25f);
        Assert.Equal(1.2f, go.transform.localScale.x, 4);
        World.Frames(4, 0.25f);
        Assert.Equal(0.8f, go.transform.localScale.x, 4);
        World.Frames(2, 0.25f);
        // Within a second of StopFlicker the scale returns to one on every axis.
        LuaFuncUtil.StopFlicker(go);
        World.Frames(4, 0.25f);
        Assert.Equal(Vector3.one, go.transform.localScale);
    }

    [Fact]
    public void InfinityGridReusesItsChildrenWhileScrolling()
    {
        LuaRig.Start();
        GameObject view = Ui("view", typeof(ScrollRect), typeof(InfinityGridLayoutGroup));
        RectTransform content = (RectTransform)Ui("content").transform, item = (RectTransform)Ui("item").transform;
        content.SetParent(view.transform);
        item.sizeDelta = new Vector2(100, 50);
        ScrollRect scroll = view.GetComponent<ScrollRect>();
        scroll.content = content;
        InfinityGridLayoutGroup grid = view.GetComponent<InfinityGridLayoutGroup>();
        LuaFuncUtil.AddScrollRectCallback(view, LuaRig.F("g"));
        // SetGroupInfo calls back at once for the first six children, and each call logs two
        // numbers that are equal at first.
        grid.SetGroupInfo(20, 2, 6, scroll, content, item);
        Assert.Equal("g 0 0;g 1 1;g 2 2;g 3 3;g 4 4;g 5 5", LuaRig.Log());
        content.anchoredPosition = new Vector2(0, 60);
        World.Frames(1);
        // After a scroll of 60 units, children 0 and 1 are reused for data 6 and 7.
        Assert.Equal("g 6 0;g 7 1", LuaRig.Log());
        // -150 is three 50-high rows down, the row that holds data 6 at two per row.
        Assert.Equal(new Vector2(0, -150), ((RectTransform)content.GetChild(0)).anchoredPosition);
        // SetAmount(3) leaves three children active and calls back again for data 0 to 2.
        grid.SetAmount(3);
        Assert.Equal(3, content.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        Assert.Equal("g 0 0;g 1 1;g 2 2", LuaRig.Log());
        // RestPosition moves the content back to the top.
        grid.RestPosition();
        Assert.Equal(0, content.anchoredPosition.y);
    }

    [Fact]
    public void LanguageComponentsAskLuaAndLinksUnderlineText()
    {
        // ResCtrl and TextUtils are Lua tables whose setters log, so enabling the object shows
        // what each component asks of Lua.
        LuaRig.Start("ResCtrl = {SetLanguageSpriteByName = T.f('img')} TextUtils = {SetString = T.f('txt')}");
        GameObject go = Ui("t", typeof(Image), typeof(Text));
        // The fields are filled while the object is inactive, so both components run with them on
        // activation, each passing the object and its key.
        go.SetActive(false);
        go.AddComponent<ImageUtils>().imageName = "flag";
        TextUtils tu = go.AddComponent<TextUtils>();
        tu.strkey = "hello";
        go.SetActive(true);
        Assert.Equal("img t flag;txt t hello", LuaRig.Log());

        Text text = go.GetComponent<Text>();
        text.text = "abcd";
        text.fontSize = 20;
        text.color = Color.red;
        text.rectTransform.sizeDelta = new Vector2(200, 40);
        go.AddComponent<Outline>().effectColor = Color.blue;
        // The second CreateNewLink reuses the Link child instead of adding another, so there is
        // still one child.
        tu.CreateNewLink(text);
        text.text = "abcdef";
        tu.CreateNewLink(text);
        Assert.Equal(1, go.transform.childCount);
        Image line = go.transform.Find("Link").GetComponent<Image>();
        // The line copies the text's colour, and its Outline copies the text's outline colour.
        Assert.Equal(Color.red, line.color);
        Assert.Equal(Color.blue, line.GetComponent<Outline>().effectColor);
        Assert.Equal(new Vector3(-70, -11, 0), line.transform.localPosition);
        // Moving the pivot x from 0.5 to 0 shifts the line by half of the 200 width: -70 + 100 =
        // 30.
        text.rectTransform.pivot = new Vector2(0, 0.5f);
        tu.CreateNewLink(text);
        Assert.Equal(30, line.transform.localPosition.x);

        Text sub = Ui("Text", typeof(Text)).GetComponent<Text>();
        sub.transform.SetParent(go.transform);
        sub.fontSize = 20;
        // With a child Text present, CreateLink writes an Underline of six underscores, one per
        // character of abcdef.
        tu.CreateLink(text);
        Assert.Equal("______", go.transform.Find("Underline").GetComponent<Text>().text);
    }

    [Fact]
    public void DelayDisableHidesAfterItsDelayAndRestartsOnEnable()
    {
        World.Start();
        GameObject go = new GameObject("d");
        // delayTime is set while the object is inactive, so the first enable starts the timer with
        // it.
        go.SetActive(false);
        go.AddComponent<DelayDisable>().delayTime = 1f;
        go.SetActive(true);
        // At 0.75 s a disable and enable restarts the timer, so the object hides about 1 s later,
        // between 1.75 and 2 s.
        World.Frames(3, 0.25f);
        go.SetActive(false);
        go.SetActive(true);
        World.FramesUntil(() => !go.activeSelf, 20, 0.25f);
        Assert.InRange(Time.time, 1.75f, 2f);
    }

    [Fact]
    public void ParticlesAndAnimationsPlayOnceThenLoop()
    {
        World.Start();
        GameObject go = new GameObject("fx"), a = new GameObject("a"), b = new GameObject("b");
        a.transform.SetParent(go.transform);
        b.transform.SetParent(go.transform);
        // The particle system sits on an inactive child, yet it plays once the component has run.
        b.SetActive(false);
        ParticleSystem ps = b.AddComponent<ParticleSystem>();
        Animation anim = a.AddComponent<Animation>();
        ParticleAndAnimation pa = go.AddComponent<ParticleAndAnimation>();
        World.Frames(1);
        Assert.True(ps.isPlaying && !ps.loop && anim.isPlaying);
        Assert.Equal(WrapMode.Once, anim.wrapMode);
        // PlayLoop switches both the particles and the animation to looping.
        pa.PlayLoop();
        Assert.True(ps.loop);
        Assert.Equal(WrapMode.Loop, anim.wrapMode);
    }

    [Fact]
    public void SpriteOutlineFollowsEnabled()
    {
        World.Start();
        GameObject go = new GameObject("s");
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        SpriteOutline so = go.AddComponent<SpriteOutline>();
        so.color = Color.red;
        World.Frames(1);
        // The outline settings live in the renderer's property block: _Outline is 1 while enabled
        // and 0 once disabled.
        MaterialPropertyBlock mpb = new MaterialPropertyBlock();
        sr.GetPropertyBlock(mpb);
        Assert.Equal(1f, mpb.GetFloat("_Outline"));
        Assert.Equal(Color.red, mpb.GetColor("_OutlineColor"));
        so.enabled = false;
        sr.GetPropertyBlock(mpb);
        Assert.Equal(0f, mpb.GetFloat("_Outline"));
    }

    [Fact]
    public void ViewFitsTheScreenAspectAndColliderFitsTheRect()
    {
        World.Start();
        // Against the 750 width that the finally block restores, a 600 width gives a scale of 750
        // / 600 = 1.25.
        Screen.width = 600;
        Screen.height = 1334;
        try
        {
            GameObject go = Ui("v", typeof(UIBoxCollider)), y = Ui("y", typeof(UIAccpteView));
            GameObject sized = Ui("s", typeof(BoxCollider), typeof(UIBoxCollider)); // rect 100 x 100
            ((RectTransform)go.transform).sizeDelta = new Vector2(120, 60);
            go.AddComponent<UIAccpteView>().acceptAnchor = TextAnchor.UpperLeft;
            y.GetComponent<UIAccpteView>().isAcceptX = false;
            World.Frames(1);
            Assert.Equal(Vector3.one * 1.25f, go.transform.localScale);
            // (15, -7.5) is half the growth of the 120 x 60 rect at scale 1.25, moved right and
            // down toward the upper-left anchor.
            Assert.Equal(new Vector3(15, -7.5f, 0), go.transform.localPosition);
            Assert.Equal(new Vector3(1, 1.25f, 1), y.transform.localScale);
            // The collider takes the rect's size and a depth of 1.
            Assert.Equal(new Vector3(120, 60, 1), go.GetComponent<BoxCollider>().size);
            // An object that already has a BoxCollider keeps a single one, sized to the 100 x 100
            // default rect.
            Assert.Equal(new Vector3(100, 100, 1), sized.GetComponents<BoxCollider>().Single().size);
        }
        finally { Screen.width = 750; }
    }

    [Fact]
    public void MapGivesItsBackgroundInfoByIndex()
    {
        World.Start();
        MapControl map = new GameObject("map").AddComponent<MapGongDi>();
        map.BGInfoList = new List<MapBGInfo> { new MapBGInfo(), new MapBGInfo { unitPos = Vector2.one } };
        // The count and the lookup by index both read BGInfoList, where index 1 is the second
        // entry.
        Assert.Equal(2, map.GetBGInfoListCount());
        Assert.Equal(Vector2.one, map.GetMapBGInfo(1).unitPos);
    }
}

/*
 * Checks SpineTest, whose UIButton fields each play one animation on a SkeletonGraphic. Names
 * lists 21 animations: six idle and run ones (act_idle_1_01 to act_run_3_01) and fifteen die ones
 * (act_die_1_01 to act_die_3_05), in the order the tests pair with the buttons. Scene fills every
 * UIButton field by reflection and gives the model a skeleton JSON that holds only the named
 * animations.
 */
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class SpineTests
{
    // The animation of each of SpineTest's 21 buttons, in field order.
    static readonly string[] Names = new[] { "idle", "run" }.SelectMany(a => Enumerable.Range(1, 3).Select(i => $"act_{a}_{i}_01"))
        .Concat(Enumerable.Range(1, 3).SelectMany(i => Enumerable.Range(1, 5).Select(j => $"act_die_{i}_0{j}"))).ToArray();

    // The scene: SpineTest with its buttons and a model whose skeleton JSON holds the given animations.
    static (SkeletonGraphic, UIButton[]) Scene(params string[] animations)
    {
        World.Start();
        SpineTest test = new GameObject("SpineTest").AddComponent<SpineTest>();
        SkeletonDataAsset asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        // Each animation is an empty object in the JSON, which is enough for a lookup by name.
        asset.skeletonJSON = new TextAsset("{\"skeleton\":{},\"animations\":{" + string.Join(",", animations.Select(a => $"\"{a}\":{{}}")) + "}}");
        test.model = new GameObject("Model").AddComponent<SkeletonGraphic>();
        test.model.skeletonDataAsset = asset;
        // The buttons array follows GetFields order, and the tests pair it with Names by index.
        UIButton[] buttons = typeof(SpineTest).GetFields().Where(f => f.FieldType == typeof(UIButton)).Select(f =>
        {
            UIButton b = new GameObject(f.Name).AddComponent<UIButton>();
            f.SetValue(test, b);
            return b;
        }).ToArray();
        World.Frames(1);
        return (test.model, buttons);
    }

    [Fact]
    public void EachButtonLoopsItsAnimationOnTrack0AndClearsTheOthers()
    {
        var (model, buttons) = Scene(Names);
        Assert.Equal(21, buttons.Length);
        for (int i = 0; i < buttons.Length; i++)
        {
            // Something is put on track 1 before each click, so the test can see the click clear
            // it.
            model.AnimationState.SetAnimation(1, Names[0], false);
            ExecuteEvents.Execute(buttons[i].gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
            Assert.Null(model.AnimationState.GetCurrent(1));
            Assert.Equal(Names[i], model.AnimationState.GetCurrent(0).Animation.Name);
            Assert.True(model.AnimationState.GetCurrent(0).Loop);
        }
    }

    [Fact]
    public void MissingAnimationThrows()
    {
        // With only 20 names, the last button's animation, act_die_3_05, is missing from the
        // skeleton.
        var (_, buttons) = Scene(Names.Take(20).ToArray());
        UIButton last = buttons[20];
        // The click is invoked directly so the exception reaches Assert.Throws, and its message
        // names the missing animation.
        Assert.Contains("act_die_3_05", Assert.Throws<ArgumentException>(() => last.onClick(last.gameObject)).Message);
    }
}

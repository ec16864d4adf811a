/*
 * Tests the sequence asset system. SequenceTest builds DoTweenSequence assets from dictionaries of
 * field values, as the inspector would fill them, and builds targets that carry every tweenable
 * component plus optional named callbacks. Each test starts a sequence on a target, advances the
 * engine in steps of 0.05 seconds, and checks positions, rotations, colors, callback order or step
 * descriptions. Most timings follow from the default step duration of 0.2 seconds that Tween sets,
 * so four frames finish one step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Taltatia.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Item = Taltatia.Tweening.DoTweenSequenceItem;

/// <summary>Builds sequence assets and targets as the inspector would.</summary>
public abstract class SequenceTest : GameTest
{
    protected const float Step = 0.05f;

    /// <summary>
    /// Sets the asset's name and step list by field name; the insert list is written only when one
    /// is given.
    /// </summary>
    protected static DoTweenSequence Sequence(string name, IEnumerable<Dictionary<string, object>> items, IEnumerable<Dictionary<string, object>> inserts = null)
    {
        var sequence = ScriptableObject.CreateInstance<DoTweenSequence>();
        Engine.Set(sequence, "sequenceName", name);
        Engine.Set(sequence, "sequenceItemList", items);
        if (inserts != null) Engine.Set(sequence, "insertItemList", inserts);
        return sequence;
    }

    /// <summary>
    /// Builds a step's field dictionary from alternating names and values. The target type always
    /// overrides any given one, and duration defaults to 0.2 seconds unless the caller passed one,
    /// so callers set only the fields that differ.
    /// </summary>
    protected static Dictionary<string, object> Tween(Item.TweenTarget target, params object[] nameValues)
    {
        var fields = Fields(nameValues);
        fields["targetType"] = target;
        if (!fields.ContainsKey("duration")) fields["duration"] = 0.2f;
        return fields;
    }

    /// <summary>
    /// A callback step has no target type and names the handler callback to run when the sequence
    /// reaches it.
    /// </summary>
    protected static Dictionary<string, object> Callback(string name) =>
        Fields("targetType", Item.TweenTarget.None, "noneTweenType", Item.NoneTweenType.Callback, "noneCallbackName", name);

    /// <summary>
    /// Adds a Rigidbody, CanvasGroup, MeshRenderer and Light before InitTweenTargetFromGameobject,
    /// so every target type used in the tests finds its component. Each (name, action) pair becomes
    /// one handler entry, in the given order, with a UnityEvent wrapping the action, and the
    /// handler is then set on the target by field name.
    /// </summary>
    protected static DoTweenSequenceTarget Target(string name = "Target", params (string callback, Action action)[] callbacks)
    {
        var go = Obj(name);
        go.AddComponent<Rigidbody>();
        go.AddComponent<CanvasGroup>();
        go.AddComponent<MeshRenderer>();
        go.AddComponent<Light>();
        if (callbacks.Length > 0)
        {
            Add<DoTweenSequenceCallbackHandler>(go, "callbacks", callbacks.Select(c =>
            {
                var e = new UnityEvent();
                e.AddListener(() => c.action());
                return Fields("callbackName", c.callback, "eventList", e);
            }));
        }
        var target = go.AddComponent<DoTweenSequenceTarget>();
        target.InitTweenTargetFromGameobject(go);
        if (callbacks.Length > 0) Engine.Set(target, "callbackHandler", go.GetComponent<DoTweenSequenceCallbackHandler>());
        return target;
    }

}

/// <summary>Sequence assets, their steps and options, played on targets by engine frames.</summary>
public class TweeningTests : SequenceTest
{
    /// <summary>
    /// Appends the move vector after any extra options and leaves the transform tween type unset,
    /// so the step is a plain move.
    /// </summary>
    static Dictionary<string, object> Move(Vector3 to, params object[] more) =>
        Tween(Item.TweenTarget.Transform, more.Concat(new object[] { "transformMoveToVector", to }).ToArray());

    [Fact]
    public void EveryStepKindReachesItsEndValueOnItsTarget()
    {
        // Each case pairs one step with a check of its end value. The punch and shake cases expect
        // the target back at its start, the snapping case expects 2.4 to land on 2, and looking at
        // (0,0,-5) from the origin turns the target 180 degrees about Y.
        var cases = new List<(Dictionary<string, object> item, Action<DoTweenSequenceTarget> check)>
        {
            (Move(new Vector3(1, 2, 3)), t => AssertNear(new Vector3(1, 2, 3), t.Transform.position)),
            (Tween(Item.TweenTarget.Transform, "transformMoveAxisType", Item.AxisType.X, "transformMoveToValue", 5f, "transformLocalMove", true), t => AssertNear(5, t.Transform.localPosition.x)),
            (Tween(Item.TweenTarget.Transform, "transformMoveAxisType", Item.AxisType.Z, "transformMoveToValue", 2.4f, "transformMoveSnapping", true), t => Assert.Equal(2, t.Transform.position.z)),
            (Tween(Item.TweenTarget.Transform, "transformTweenType", Item.TransformTweenType.Rotate, "transformRotateToVector", new Vector3(0, 90, 0)), t => AssertNear(Quaternion.Euler(0, 90, 0), t.Transform.rotation)),
            (Tween(Item.TweenTarget.Transform, "transformTweenType", Item.TransformTweenType.LookAt, "transformLookAtVector", new Vector3(0, 0, -5)), t => AssertNear(Quaternion.Euler(0, 180, 0), t.Transform.rotation)),
            (Tween(Item.TweenTarget.Transform, "transformTweenType", Item.TransformTweenType.Scale, "transformScaleToVector", new Vector3(2, 2, 2)), t => AssertNear(new Vector3(2, 2, 2), t.Transform.localScale)),
            (Tween(Item.TweenTarget.Transform, "transformTweenType", Item.TransformTweenType.Scale, "transformScaleAxisType", Item.AxisType.Y, "transformScaleToValue", 3f), t => AssertNear(new Vector3(1, 3, 1), t.Transform.localScale)),
            (Tween(Item.TweenTarget.Transform, "transformTweenType", Item.TransformTweenType.Punch, "transformPunchToVector", new Vector3(1, 0, 0)), t => AssertNear(Vector3.zero, t.Transform.position)),
            (Tween(Item.TweenTarget.Transform, "transformTweenType", Item.TransformTweenType.Shake, "transformShakeType", Item.PunchShakeType.Rotation, "transformShakeStrength", 30f), t => AssertNear(Quaternion.identity, t.Transform.rotation)),
            (Tween(Item.TweenTarget.Rigidbody, "rigidbodyMoveToVector", new Vector3(1, 1, 1)), t => AssertNear(Vector3.one, t.Rigidbody.position)),
            (Tween(Item.TweenTarget.Rigidbody, "rigidbodyMoveAxisType", Item.AxisType.Y, "rigidbodyMoveToValue", 4f), t => AssertNear(new Vector3(0, 4, 0), t.Rigidbody.position)),
            (Tween(Item.TweenTarget.Rigidbody, "rigidbodyTweenType", Item.RigidbodyTweenType.Rotate, "rigidbodyRotateToVector", new Vector3(0, 0, 90)), t => AssertNear(Quaternion.Euler(0, 0, 90), t.Rigidbody.rotation)),
            (Tween(Item.TweenTarget.Rigidbody, "rigidbodyTweenType", Item.RigidbodyTweenType.LookAt, "rigidbodyLookAtVector", new Vector3(5, 0, 0)), t => AssertNear(Quaternion.Euler(0, 90, 0), t.Rigidbody.rotation)),
            (Tween(Item.TweenTarget.Material, "materialColorToValue", Color.red), t => Assert.Equal(Color.red, t.Material.color)),
            (Tween(Item.TweenTarget.Material, "materialColorToValue", Color.black, "materialColorCustomProperty", true, "materialColorProperty", "_Emission"), t => Assert.Equal(Color.black, t.Material.GetColor("_Emission"))),
            (Tween(Item.TweenTarget.Material, "materialTweenType", Item.MaterialTweenType.Fade, "materialFadeToValue", 0.5f), t => Assert.Equal(new Color(1, 1, 1, 0.5f), t.Material.color)),
            (Tween(Item.TweenTarget.Material, "materialTweenType", Item.MaterialTweenType.Float, "materialPropertyToFloat", "_Glow", "materialFloatToValue", 3f), t => Assert.Equal(3, t.Material.GetFloat("_Glow"))),
            (Tween(Item.TweenTarget.CanvasGroup, "canvasGroupFadeToValue", 0.25f), t => Assert.Equal(0.25f, t.CanvasGroup.alpha)),
            (Tween(Item.TweenTarget.Light, "lightColorToValue", Color.black), t => Assert.Equal(Color.black, t.Light.color)),
            (Tween(Item.TweenTarget.Light, "lightTweenType", Item.LightTweenType.Intensity, "lightIntensityToValue", 4f), t => Assert.Equal(4, t.Light.intensity)),
            (Tween(Item.TweenTarget.Light, "lightTweenType", Item.LightTweenType.ShadowStrength, "lightShadowStrengthToValue", 0.5f), t => Assert.Equal(0.5f, t.Light.shadowStrength)),
        };
        // Every case gets a fresh target and a one-step sequence, then six frames of 0.05 seconds,
        // 0.3 seconds in all, which is past the 0.2 second default duration.
        foreach (var (item, check) in cases)
        {
            var target = Target();
            Sequence("One", new[] { item }).StartSequence(target);
            Frames(6, Step);
            check(target);
        }
    }

    [Fact]
    public void StepsRunInOrderWithJoinsIntervalsCallbacksAndInserts()
    {
        var calls = new List<string>();
        var target = Target("Target", ("Ping", () => calls.Add("Ping")), ("Early", () => calls.Add("Early")));
        // Timeline: the move and the joined scale both run from 0 to 0.2, the interval from 0.2 to
        // 0.4, Ping fires at 0.4 and the second move runs from 0.4 to 0.6, while the insert fires
        // Early at 0.1.
        var sequence = Sequence("Steps", new[]
        {
            Move(new Vector3(1, 0, 0)),
            Tween(Item.TweenTarget.Transform, "join", true, "transformTweenType", Item.TransformTweenType.Scale, "transformScaleToVector", new Vector3(2, 2, 2)),
            Fields("targetType", Item.TweenTarget.None, "noneTweenType", Item.NoneTweenType.Interval, "duration", 0.2f),
            Callback("Ping"),
            Move(new Vector3(2, 0, 0)),
        }, new[] { Fields("insertAt", 0.1f, "item", Callback("Early")) });
        Assert.True(sequence.SequenceHasCallback());
        Assert.False(sequence.SequenceHasPath());

        sequence.StartSequenceWithCallback(target, false, () => calls.Add("start"), () => calls.Add("complete"), () => calls.Add("kill"));
        // At 0.25 seconds the first move and the scale are done and only start and Early have run.
        // At 0.45 Ping has also run, and by 0.7 the last move has ended, with complete followed by
        // kill.
        Frames(5, Step);
        AssertNear(new Vector3(1, 0, 0), target.Transform.position);
        AssertNear(new Vector3(2, 2, 2), target.Transform.localScale);
        Assert.Equal(new[] { "start", "Early" }, calls);

        Frames(4, Step);
        Assert.Equal(new[] { "start", "Early", "Ping" }, calls);

        Frames(5, Step);
        AssertNear(new Vector3(2, 0, 0), target.Transform.position);
        Assert.Equal(new[] { "start", "Early", "Ping", "complete", "kill" }, calls);
    }

    [Fact]
    public void ACallbackStepOnATargetWithoutHandlerIsSkippedWithALog()
    {
        var target = Target();
        var complete = new UnityEvent();
        bool completed = false;
        complete.AddListener(() => completed = true);
        // The callback step finds no handler on the target, so it logs and is passed over; the
        // following move still runs and the complete event still fires.
        Sequence("Skip", new[] { Callback("Ping"), Move(Vector3.one) }).StartSequence(target, false, null, complete);
        Frames(6, Step);
        Assert.Contains("log: There is no callback handler on the target", Log);
        AssertNear(Vector3.one, target.Transform.position);
        Assert.True(completed);
    }

    [Fact]
    public void FromRelativeDelayLoopsAndCurvesShapeAStep()
    {
        var target = Target();
        target.Transform.position = new Vector3(2, 0, 0);
        // The target starts at (2,0,0). Step one, with tweenType 1, runs from (0,5,0) back to the
        // start, so y is above 3 after one frame and the target is home by 0.25. Step two waits
        // 0.1, then adds (1,0,0) and reaches (3,0,0) at 0.5. Step three reaches 9 at 0.7 and yoyos
        // back to 3 by 0.9. Step four's curve ends at 0.5, so it stops halfway from 3 to 7, at 5,
        // by 1.1.
        var sequence = Sequence("Options", new[]
        {
            Move(new Vector3(0, 5, 0), "tweenType", 1),
            Move(new Vector3(1, 0, 0), "relative", true, "delay", 0.1f),
            Move(new Vector3(9, 0, 0), "isLooping", true, "loopCycles", 2, "loopType", LoopType.Yoyo),
            Move(new Vector3(7, 0, 0), "customEase", true, "easeCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0.5f))),
        }, new[] { Fields("insertAt", 0f, "item", Fields("targetType", Item.TweenTarget.None, "noneTweenType", Item.NoneTweenType.Interval, "tweenType", 1)) });
        sequence.StartSequence(target);
        Frames(1, Step);
        Assert.True(target.Transform.position.y > 3);
        Frames(4, Step);
        AssertNear(new Vector3(2, 0, 0), target.Transform.position);
        Frames(1, Step);
        AssertNear(new Vector3(2, 0, 0), target.Transform.position);
        Frames(4, Step);
        AssertNear(new Vector3(3, 0, 0), target.Transform.position);
        Frames(4, Step);
        AssertNear(new Vector3(9, 0, 0), target.Transform.position);
        Frames(4, Step);
        AssertNear(new Vector3(3, 0, 0), target.Transform.position);
        Frames(4, Step);
        AssertNear(new Vector3(5, 0, 0), target.Transform.position);
    }

    [Fact]
    public void AStepThatLoopsForeverPlaysOnceInsideItsSequence()
    {
        var target = Target();
        // The second step asks for endless loops, but inside the sequence it plays once: it
        // reaches (3,5,0) at 0.4 seconds and is still there at 0.6.
        Sequence("Forever", new[] { Move(new Vector3(0, 5, 0)), Move(new Vector3(3, 5, 0), "isLooping", true, "loopCycles", -1) }).StartSequence(target);
        Frames(4, Step);
        AssertNear(new Vector3(0, 5, 0), target.Transform.position);
        Frames(8, Step);
        AssertNear(new Vector3(3, 5, 0), target.Transform.position);
    }

    [Fact]
    public void RelativeToStartMovesAndTurnsFromTheOriginalPlacement()
    {
        var target = Target();
        target.Transform.position = new Vector3(1, 0, 0);
        target.Transform.rotation = Quaternion.Euler(0, 90, 0);
        // Re-reading the target records (1,0,0) turned 90 degrees as its start; moving it to x 50
        // afterwards does not change that record.
        target.InitTweenTargetFromGameobject(target.gameObject);
        target.Transform.position = new Vector3(50, 0, 0);

        // Starting with true applies the move and the rotation on top of the recorded start, which
        // gives (1,1,0) and 90 plus 45, that is 135 degrees about Y.
        Sequence("Relative", new[]
        {
            Move(new Vector3(0, 1, 0)),
            Tween(Item.TweenTarget.Transform, "join", true, "transformTweenType", Item.TransformTweenType.Rotate, "transformRotateToVector", new Vector3(0, 45, 0)),
        }).StartSequence(target, true);
        Frames(6, Step);
        AssertNear(new Vector3(1, 1, 0), target.Transform.position);
        AssertNear(Quaternion.Euler(0, 135, 0), target.Transform.rotation);
    }

    [Fact]
    public void AShakeFadesOutOnlyWhenItsFlagIsSet()
    {
        float OffsetNearTheEnd(bool fadeOut)
        {
            var target = Target();
            Sequence("Shake", new[]
            {
                Tween(Item.TweenTarget.Transform, "transformTweenType", Item.TransformTweenType.Shake, "duration", 1f,
                    "transformShakeStrength", 1f, "transformShakeFadeOut", fadeOut),
            }).StartSequence(target);
            // Nine frames of 0.1 second run 0.9 of the one-second shake; the test expects an
            // offset near the full strength of 1 without fade-out and near 0.1 with it.
            Frames(9, 0.1f);
            return target.Transform.position.magnitude;
        }

        AssertNear(1, OffsetNearTheEnd(false));
        AssertNear(0.1f, OffsetNearTheEnd(true));
    }

    [Fact]
    public void PathsRunThroughTheirWaypoints()
    {
        foreach (var target in new[] { Item.TweenTarget.Transform, Item.TweenTarget.Rigidbody })
        {
            // One dictionary carries both the transform and the rigidbody path type, and the
            // prefix chooses which set of path options is filled, so the same item works for
            // either target type.
            var prefix = target == Item.TweenTarget.Transform ? "transform" : "rigidbody";
            var item = Tween(target, "transformTweenType", Item.TransformTweenType.Path, "rigidbodyTweenType", Item.RigidbodyTweenType.Path,
                prefix + "PathType", PathType.CatmullRom, prefix + "PathClosePath", true, prefix + "PathUseLookAhead", true, prefix + "PathLookAheadPercentage", 0.01f);
            var sequence = Sequence("Path", new[] { item });
            Assert.True(sequence.SequenceHasPath());
            var tweenTarget = Target();
            // The waypoints are passed at start. The closed path runs out through (0,0,4) and
            // (4,0,4) and returns to the origin, so after one frame z has grown and the look-ahead
            // keeps the facing within 30 degrees of forward, and after 0.3 seconds the target is
            // back at zero.
            sequence.StartSequence(tweenTarget, false, null, null, null, new[] { new Vector3(0, 0, 4), new Vector3(4, 0, 4) });
            Frames(1, Step);
            Assert.True(tweenTarget.Transform.position.z > 0.5f);
            Assert.True(Quaternion.Angle(Quaternion.identity, tweenTarget.Transform.rotation) < 30);
            Frames(5, Step);
            AssertNear(Vector3.zero, tweenTarget.Transform.position);
        }
    }

    [Fact]
    public void StepsDescribeThemselves()
    {
        // Engine.New builds a step from the field dictionary, and SequenceItemName describes it as
        // text, starting with "And" for a joined step and ending with the delay in brackets.
        var move = (Item)Engine.New(typeof(Item), Move(new Vector3(1, 2, 3), "join", true, "delay", 1f));
        Assert.Equal("And Move Transform to (1.00, 2.00, 3.00) in 0.2 seconds with Linear Ease. (Delayed by 1 seconds)", move.SequenceItemName);

        var shake = (Item)Engine.New(typeof(Item), Tween(Item.TweenTarget.Transform, "transformTweenType", Item.TransformTweenType.Shake, "transformShakeStrength", 2f));
        Assert.Equal("Shake(Fade Out) Transform Position with Strength 2 with Randomness: 90, Vibrato: 10 and Linear Ease.", shake.SequenceItemName);

        var wait = (Item)Engine.New(typeof(Item), Fields("targetType", Item.TweenTarget.None, "delay", 3f));
        Assert.Equal("Waiting 2 seconds.", wait.SequenceItemName);

        var insert = (DoTweenSequence.InsertItem)Engine.New(typeof(DoTweenSequence.InsertItem), Fields("insertAt", 1.5f, "item", Callback("Ping")));
        Assert.Equal("Event at 1.5 seconds (Executing Callback named \"Ping\".)", insert.InsertItemName);
    }

    [Fact]
    public void KillingTheTargetsSequenceStopsItWhereItIs()
    {
        var target = Target();
        Assert.NotNull(target.Rigidbody);
        Assert.NotNull(target.CanvasGroup);
        Assert.NotNull(target.Material);
        Assert.NotNull(target.Light);

        // The move to x 4 is linear over 0.2 seconds, so after two frames, 0.1 seconds, it is at x
        // 2. Killing the target's sequence leaves it there through the later frames.
        Sequence("Kill", new[] { Move(new Vector3(4, 0, 0)) }).StartSequence(target);
        Frames(2, Step);
        target.KillSequence();
        Frames(4, Step);
        AssertNear(new Vector3(2, 0, 0), target.Transform.position);
    }

    [Fact]
    public void EveryCallbackOfThatNameRunsInListOrder()
    {
        var calls = new List<string>();
        // Two handler entries share the name Ping, so running Ping calls both in list order and
        // skips Pong, and an unknown name calls nothing.
        var target = Target("Target", ("Ping", () => calls.Add("first")), ("Pong", () => calls.Add("other")), ("Ping", () => calls.Add("second")));
        target.CallbackHandler.ExecuteCallbackWithName("Ping");
        target.CallbackHandler.ExecuteCallbackWithName("Unknown");
        Assert.Equal(new[] { "first", "second" }, calls);
    }
}

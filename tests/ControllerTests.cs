/*
 * Exercises DoTweenSequenceController and DoTweenPath on the SequenceTest base. MoveTo makes
 * one-item sequences that move a Transform to (x, 0, 0), so the final position shows which
 * sequence ran on which target. Controller adds the component with name/value pairs for its fields
 * and returns it. Frames(n, Step) advances n tween steps. A run stopped after two steps leaves a
 * 0-to-4 move resting at 2, which checks that stopping freezes every target of a slot. The path
 * tests compare rotations with the waypoint angles blended over each look-ahead span.
 */
using System.Collections.Generic;
using System.Linq;
using Taltatia.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Item = Taltatia.Tweening.DoTweenSequenceItem;

/// <summary>Sequence controllers with their slots, and point rotation along a scene path.</summary>
public class ControllerTests : SequenceTest
{
    /// <summary>
    /// One Transform tween to (x, 0, 0), under the given sequence name.
    /// </summary>
    static DoTweenSequence MoveTo(string name, float x) =>
        Sequence(name, new[] { Tween(Item.TweenTarget.Transform, "transformMoveToVector", new Vector3(x, 0, 0)) });

    static DoTweenSequenceController Controller(GameObject go, params object[] nameValues)
    {
        DoTweenSequenceController controller = null;
        // The controller is captured from inside the Engine.Build lambda, since Build receives an
        // action.
        Engine.Build(() => controller = Add<DoTweenSequenceController>(go, nameValues));
        return controller;
    }

    [Fact]
    public void AControllerPlaysItsSequenceOnThisObjectAtStart()
    {
        var go = Obj("Self");
        Controller(go, "targetIsThisGameobject", true, "executeAtStart", true, "sequenceToPlay", "Go",
            "sequences", new[] { Fields("sequence", MoveTo("Go", 3)) });
        // Seven steps are enough for the move to finish at (3, 0, 0).
        Frames(7, Step);
        // With targetIsThisGameobject set, the controller puts a DoTweenSequenceTarget on its own
        // object.
        Assert.NotNull(go.GetComponent<DoTweenSequenceTarget>());
        AssertNear(new Vector3(3, 0, 0), go.transform.position);
    }

    [Fact]
    public void SequencesStartByIndexOrNameAndUnknownNamesAreIgnored()
    {
        var target = Target();
        var controller = Controller(Obj("Controller"), "sequenceTarget", target,
            "sequences", new[] { Fields("sequence", MoveTo("Left", -2)), Fields("sequence", MoveTo("Right", 2)) });
        // One frame lets the controller start before any sequence is requested.
        Frames(1);

        // An unknown name returns null and moves nothing; a known one returns the started
        // sequence.
        Assert.Null(controller.StartSequenceAndReturn("Unknown"));
        Assert.NotNull(controller.StartSequenceAndReturn("Right"));
        Frames(6, Step);
        AssertNear(new Vector3(2, 0, 0), target.Transform.position);

        // Index 0 is "Left", so the target goes back to x -2.
        controller.StartSequence(0);
        Frames(6, Step);
        AssertNear(new Vector3(-2, 0, 0), target.Transform.position);

        var other = Target("Other");
        // After SetTarget, later starts move the new target instead.
        controller.SetTarget(other);
        controller.StartSequence("Right");
        Frames(6, Step);
        AssertNear(new Vector3(2, 0, 0), other.Transform.position);
    }

    [Fact]
    public void AnInactiveControllerPlaysOnlyTheOverrideVariants()
    {
        var target = Target();
        var controller = Controller(Obj("Controller"), "sequenceTarget", target, "sequences", new[] { Fields("sequence", MoveTo("Go", 2)) });
        Frames(1);
        controller.ActivateController(false);

        // Once deactivated, the normal and WithTarget starts return null and leave the target at
        // the origin; only the Override variant still plays.
        Assert.Null(controller.StartSequenceAndReturn(0));
        Assert.Null(controller.StartSequenceWithTarget(0, target));
        Frames(6, Step);
        AssertNear(Vector3.zero, target.Transform.position);

        Assert.NotNull(controller.StartSequenceOverrideAndReturn("Go"));
        Frames(6, Step);
        AssertNear(new Vector3(2, 0, 0), target.Transform.position);
    }

    [Fact]
    public void SlotsOverrideTargetsAndEventsAndStopAllTheirTargets()
    {
        var a = Target("A");
        var b = Target("B");
        var other = Target("Other");
        var events = new List<string>();
        var onStart = new UnityEvent();
        onStart.AddListener(() => events.Add("slot start"));
        var controller = Controller(Obj("Controller"), "sequenceTarget", other, "sequences", new[]
        {
            Fields("sequence", MoveTo("Both", 4), "overrideGeneralTargetSettings", true, "multipleTargets", true,
                "sequenceTargets", new[] { a, b }, "overrideGeneralEventSettings", true, "onStart", onStart),
        });
        Frames(1);

        controller.StartSequence("Both");
        // Stopped two steps into the 0-to-4 move, both slot targets rest at 2. The six steps after
        // that confirm they stay there.
        Frames(2, Step);
        controller.StopSequence("Both");
        Frames(6, Step);
        AssertNear(new Vector3(2, 0, 0), a.Transform.position);
        AssertNear(new Vector3(2, 0, 0), b.Transform.position);
        // The slot's own targets replace the general one, so Other never moves.
        AssertNear(Vector3.zero, other.Transform.position);
        // The slot's onStart runs once per target, once for A and once for B.
        Assert.Equal(new[] { "slot start", "slot start" }, events);
        Assert.DoesNotContain(Log, l => l.StartsWith("warning"));
    }

    [Fact]
    public void ATargetCanBeSetOrGivenForOneStart()
    {
        var first = Target("First");
        var second = Target("Second");
        var solo = Target("Solo");
        var controller = Controller(Obj("Controller"), "multipleTargets", true, "sequenceTargets", new List<DoTweenSequenceTarget> { first },
            "sequences", new[] { Fields("sequence", MoveTo("Go", 1)), Fields("sequence", MoveTo("Solo", 4), "overrideGeneralTargetSettings", true, "sequenceTarget", solo) });
        Frames(1);

        // The given target is used for this start only; first, the controller's own list target,
        // stays at the origin.
        controller.StartSequenceWithTarget(0, second);
        Frames(6, Step);
        AssertNear(new Vector3(1, 0, 0), second.Transform.position);
        AssertNear(Vector3.zero, first.Transform.position);

        controller.StartSequence("Solo");
        Frames(2, Step);
        controller.StopSequence("Solo");
        Frames(6, Step);
        // Solo is the slot's override target, stopped halfway at 2 of 4, while the general list
        // target is untouched.
        AssertNear(new Vector3(2, 0, 0), solo.Transform.position);
        AssertNear(Vector3.zero, first.Transform.position);
        Assert.DoesNotContain(Log, l => l.StartsWith("warning"));

        // Only slots 0 and 1 exist, so index 5 logs the invalid-slot warning.
        controller.StopSequence(5);
        Assert.Contains("warning: The Sequence Controller is trying to access an invalid Sequence Slot.", Log);
    }

    /// <summary>
    /// Each waypoint becomes an object at the given x, y, turned z degrees, with its look-ahead,
    /// and all of them go into one DoTweenPath.
    /// </summary>
    static DoTweenPath PointPath(params (Vector3 at, float z, float lookAhead)[] waypoints)
    {
        var points = waypoints.Select(w =>
        {
            var point = Obj("Point", w.at.x, w.at.y);
            point.transform.rotation = Quaternion.Euler(0, 0, w.z);
            return Fields("point", point.transform, "lookAhead", w.lookAhead);
        }).ToArray();
        DoTweenPath path = null;
        Engine.Build(() => path = Add<DoTweenPath>(Obj("Path"), "waypoints", points));
        return path;
    }

    [Fact]
    public void PointRotationTurnsBetweenWaypointRotationsOverTheirLookAhead()
    {
        // The same checks run once driving the Transform and once driving the Rigidbody;
        // Engine.Reset clears the world between the passes.
        foreach (var body in new[] { Item.TweenTarget.Transform, Item.TweenTarget.Rigidbody })
        {
            Engine.Reset();
            var prefix = body == Item.TweenTarget.Transform ? "transform" : "rigidbody";
            var path = PointPath((new Vector3(0, 0, 0), 0, 0), (new Vector3(10, 0, 0), 90, 0.5f), (new Vector3(20, 0, 0), 180, 1));
            // Starting at x -5, off the path, checks that MoveTargetAtStartingPoint puts the mover
            // on the first waypoint. The 20-unit path then runs from x 0.
            var mover = Obj("Mover", -5);
            mover.AddComponent<Rigidbody>();
            var sequence = Sequence("Along", new[]
            {
                Tween(body, "duration", 2f, "transformTweenType", Item.TransformTweenType.Path, "rigidbodyTweenType", Item.RigidbodyTweenType.Path,
                    prefix + "PathUsePointRotation", true, prefix + "MoveTargetAtStartingPoint", true),
            });
            var controller = Controller(mover, "targetIsThisGameobject", true, "sequences", new[] { Fields("sequence", sequence, "path", path) });
            Frames(1);
            controller.StartSequence("Along");

            Frames(10, Step);
            // At x 5 the mover has not reached the turn before the 90° waypoint: look-ahead 0.5 of
            // the 10-unit leg spans x 5 to 10.
            AssertNear(new Vector3(5, 0, 0), mover.transform.position);
            AssertNear(Quaternion.identity, mover.transform.rotation);
            Frames(5, Step);
            // At x 7.5 it is halfway through that span, so 45°, half of 90.
            AssertNear(Quaternion.Euler(0, 0, 45), mover.transform.rotation);
            Frames(10, Step);
            // At x 12.5, a quarter into the full-leg turn from 90° to 180° over x 10 to 20, the
            // angle is 90 + 22.5 = 112.5.
            AssertNear(Quaternion.Euler(0, 0, 112.5f), mover.transform.rotation);
        }
    }

    [Fact]
    public void PointRotationTurnsAlikeOnEveryRunFromAwayFromTheFirstWaypoint()
    {
        var path = PointPath((new Vector3(0, 0, 0), 0, 0), (new Vector3(0, 8, 0), 60, 0.25f), (new Vector3(6, 8, 0), 150, 0.5f));
        var mover = Obj("Mover");
        var sequence = Sequence("Along", new[] { Tween(Item.TweenTarget.Transform, "duration", 1.9f, "transformTweenType", Item.TransformTweenType.Path, "transformPathUsePointRotation", true) });
        var controller = Controller(mover, "targetIsThisGameobject", true, "sequences", new[] { Fields("sequence", sequence, "path", path) });
        Frames(1);
        for (int run = 0; run < 2; run++)
        {
            // Without MoveTargetAtStartingPoint the mover starts 5 units below the first waypoint,
            // so the approach leg is part of each run. The second run must give the same angles as
            // the first.
            mover.transform.position = new Vector3(0, -5, 0);
            controller.StartSequence("Along");
            Frames(24, Step);
            // 30° is the middle of the turn to 60°, which spans the last quarter (2 units) of the
            // 8-unit leg into (0, 8).
            AssertNear(Quaternion.Euler(0, 0, 30), mover.transform.rotation);
            Frames(11, Step);
            // 105° is 60 plus half of 90, the middle of the turn to 150° over the last half (3
            // units) of the 6-unit leg to (6, 8).
            AssertNear(Quaternion.Euler(0, 0, 105), mover.transform.rotation);
            // These steps end the run before the loop moves the mover back for the next run.
            Frames(5, Step);
        }
    }
}

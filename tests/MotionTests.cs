/*
 * Checks three motion behaviours in a stepped scene: a bug that walks a loop of destination
 * objects with a NavMeshAgent, a child body that turns with the bug, and a trigger volume that
 * pushes rigidbodies. Each test builds its objects with the static helpers, advances the engine
 * with Engine.Step, then asserts on destinations, positions, velocities and animator or agent
 * state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class MotionTests : SceneTest {
    /// <summary>
    /// Three corners of a square; the loop test expects them in this order and then the first one
    /// again.
    /// </summary>
    static readonly Vector3[] route = { new Vector3(5, 0, 0), new Vector3(5, 0, 5), new Vector3(0, 0, 5) };

    /// <summary>
    /// The bug gets an agent at speed 10, one GameObject per route point as its Destinations, and a
    /// child carrying the Animator; tests find that child with GetComponentInChildren and add align
    /// to it.
    /// </summary>
    static bugBehavior NewBug(float moveThreshold) {
        bugBehavior bug = Add<bugBehavior>("Bug");
        bug.gameObject.AddComponent<NavMeshAgent>().speed = 10;
        bug.moveThreshold = moveThreshold;
        // The initializer sets position on the new object's existing transform rather than
        // replacing it.
        bug.Destinations = route.Select(point => new GameObject("Destination") { transform = { position = point } }).ToArray();
        GameObject body = new GameObject("Body");
        body.transform.parent = bug.transform;
        body.AddComponent<Animator>();
        return bug;
    }

    [Fact]
    public void BugWalksItsDestinationsInALoopUprightOnTheGround() {
        bugBehavior bug = NewBug(0);
        // Tilting the bug 30 degrees about forward lets the last assert show it was turned back
        // upright.
        bug.transform.localRotation = Quaternion.AngleAxis(30, Vector3.forward);
        Add<BoxCollider>("Ground", new Vector3(0, -1, 0)).size = new Vector3(20, 1, 20);
        NavMeshAgent agent = bug.GetComponent<NavMeshAgent>();
        List<Vector3> visited = new List<Vector3>();
        // Stops at four distinct destinations or 200 steps, whichever comes first, so a bug that
        // never loops fails on the Equal rather than hanging.
        for (int i = 0; i < 200 && visited.Count < 4; i++) {
            Engine.Step();
            // Only changes are recorded, so a destination held for many steps counts once.
            if (visited.Count == 0 || Vector3.Distance(visited.Last(), agent.destination) > 0) visited.Add(agent.destination);
        }
        Assert.Equal(route.Append(route[0]), visited);
        Assert.True(bug.GetComponentInChildren<Animator>().GetBool("moving"));
        Assert.False(agent.isStopped);
        Near(Vector3.up, bug.transform.TransformDirection(Vector3.up));
    }

    [Fact]
    public void BugPausesAndResumesAndAlignTurnsOnlyWhileMoving() {
        // With threshold 200 the test expects the bug to stand still on the first step and move on
        // the second.
        bugBehavior bug = NewBug(200);
        align body = bug.GetComponentInChildren<Animator>().gameObject.AddComponent<align>();
        body.parentBug = bug;
        NavMeshAgent agent = bug.GetComponent<NavMeshAgent>();
        Animator animator = body.GetComponent<Animator>();

        Engine.Step();
        Assert.False(bug.moving);
        Assert.True(agent.isStopped);
        Assert.False(animator.GetBool("moving"));
        Near(Vector3.zero, bug.transform.position);
        Assert.Equal(0, Quaternion.Angle(Quaternion.identity, body.transform.rotation));

        Engine.Step();
        Assert.True(bug.moving);
        Assert.False(agent.isStopped);
        Assert.True(animator.GetBool("moving"));
        // 0.2 along x matches speed 10 times 0.02, the same factor used in push below.
        Near(new Vector3(0.2f, 0, 0), bug.transform.position);
        Assert.Equal(0.3f, Quaternion.Angle(Quaternion.identity, body.transform.rotation), 2);

        bugBehavior inPlace = NewBug(0);
        // A second bug with navMeshAgent off still turns its body by the same 0.3 degrees after
        // one step.
        inPlace.navMeshAgent = false;
        align inPlaceBody = inPlace.GetComponentInChildren<Animator>().gameObject.AddComponent<align>();
        inPlaceBody.parentBug = inPlace;
        Engine.Step();
        Assert.Equal(0.3f, Quaternion.Angle(Quaternion.identity, inPlaceBody.transform.rotation), 2);
    }

    /// <summary>
    /// The 4-unit trigger sits at the origin, rotated 90 degrees about up so its forward is +x;
    /// equal min and max offsets make the push repeatable, and only layer 8 is listed.
    /// </summary>
    static Turbulence NewTurbulence() {
        Turbulence turbulence = Add<Turbulence>("Turbulence");
        turbulence.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        BoxCollider trigger = turbulence.gameObject.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(4, 4, 4);
        turbulence.minOffset = turbulence.maxOffset = 0.2f;
        turbulence.turbulenceLayers = new List<int> { 8 };
        return turbulence;
    }

    /// <summary>
    /// Bodies are created at the origin, inside the trigger; only tracked ones get a ForceTracker.
    /// </summary>
    static Rigidbody NewBody(int layer, bool tracked) {
        Rigidbody body = Add<Rigidbody>("Body");
        body.gameObject.layer = layer;
        body.gameObject.AddComponent<BoxCollider>();
        if (tracked) body.gameObject.AddComponent<ForceTracker>();
        return body;
    }

    /// <summary>
    /// Expected velocity after one push: 100 along +x plus the 0.2 offset on every axis, times
    /// 0.02, giving (2.004, 0.004, 0.004).
    /// </summary>
    static readonly Vector3 push = (new Vector3(100, 0, 0) + 0.2f * Vector3.one) * 0.02f;

    [Fact]
    public void TurbulencePushesATrackedBodyOnceAlongItsForward() {
        NewTurbulence();
        Rigidbody tracked = NewBody(0, true), untracked = NewBody(0, false);
        Engine.Step();
        Near(push, tracked.velocity);
        // x = 10 lies outside the 4-unit trigger, so the body leaves and then re-enters; velocity
        // must still equal a single push.
        tracked.transform.position = new Vector3(10, 0, 0);
        Engine.Step();
        tracked.transform.position = Vector3.zero;
        Engine.Step();
        Near(push, tracked.velocity);
        // A body without ForceTracker is never pushed.
        Near(Vector3.zero, untracked.velocity);
    }

    [Fact]
    public void TurbulenceByLayerSkipsUnlistedLayers() {
        // With applyByLayer on, the layer 3 body gets no push even though it is tracked.
        NewTurbulence().applyByLayer = true;
        Rigidbody listed = NewBody(8, true), unlisted = NewBody(3, true);
        Engine.Step();
        Near(push, listed.velocity);
        Near(Vector3.zero, unlisted.velocity);
    }
}

/*
 * Checks three effect scripts. Hose particles that reach a fire stop every particle system on the
 * fire and its children, but leave the hose and other objects playing. SetRenderQueue gives
 * materials the queues from its list up to the shorter length, uses its single queue when the list
 * is empty but not when it is null. WaterTile takes its reflection and water base from its own
 * object or its parent unless one is already set, then hands each render to both with the current
 * camera.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : SceneTest {
    [Fact]
    public void ParticlesHittingAFireExtinguishItAndNothingElse() {
        ParticleSystem hose = Add<ParticleSystem>("Hose");
        hose.gameObject.AddComponent<ParticleCollision>();
        ExtinguishableFire fire = Add<ExtinguishableFire>("Fire");
        fire.gameObject.AddComponent<BoxCollider>();
        // The fire has particle systems on itself and on a child, so the check covers the whole
        // hierarchy.
        fire.gameObject.AddComponent<ParticleSystem>();
        GameObject flames = new GameObject("Flames");
        flames.transform.parent = fire.transform;
        flames.AddComponent<ParticleSystem>();
        ParticleSystem rock = Add<ParticleSystem>("Rock");
        rock.gameObject.AddComponent<BoxCollider>();
        Engine.Step();

        // The rock has a collider but no ExtinguishableFire, so it keeps playing.
        Engine.ReportParticleCollision(hose, rock.gameObject);
        Assert.True(rock.isPlaying);
        Engine.ReportParticleCollision(hose, fire.gameObject);
        // GetComponentsInChildren counts only active objects; both fire objects are active, so
        // both systems are checked.
        Assert.All(fire.GetComponentsInChildren<ParticleSystem>(), system => Assert.False(system.isPlaying));
        Assert.True(hose.isPlaying);
    }

    /// <summary>
    /// Returns the renderer's own sharedMaterials array, so the test sees the same instances the
    /// setter changes at start.
    /// </summary>
    static Material[] Materials(int count, out SetRenderQueue setter) {
        setter = Add<SetRenderQueue>("Renderer");
        MeshRenderer renderer = setter.gameObject.AddComponent<MeshRenderer>();
        renderer.sharedMaterials = Enumerable.Range(0, count).Select(_ => new Material()).ToArray();
        return renderer.sharedMaterials;
    }

    [Fact]
    public void RenderQueuesAreSetAtStartUpToTheShorterList() {
        Material[] listed = Materials(3, out SetRenderQueue setter);
        setter.queues = new[] { 3100, 3200 };
        Material[] single = Materials(1, out SetRenderQueue queueOnly);
        queueOnly.queue = 3500;
        queueOnly.queues = new int[0];
        Material[] untouched = Materials(1, out SetRenderQueue none);
        none.queue = 3500;
        none.queues = null;
        Engine.Step();
        // Three materials and two queues: the first two take 3100 and 3200 and the third keeps its
        // starting queue of 2000.
        Assert.Equal(new[] { 3100, 3200, 2000 }, listed.Select(material => material.renderQueue));
        Assert.Equal(3500, single[0].renderQueue);
        // A null list leaves the material unchanged even though queue is set to 3500.
        Assert.Equal(2000, untouched[0].renderQueue);
    }

    [Fact]
    public void WaterTileHandsEachRenderToTheReflectionAndWaterBaseItFound() {
        Camera camera = Add<Camera>("Camera");
        PlanarReflection reflection = Add<PlanarReflection>("Water");
        WaterBase waterBase = reflection.gameObject.AddComponent<WaterBase>();
        WaterTile tile = Add<WaterTile>("Tile");
        // The tile is a child of the object that holds both the reflection and the water base, so
        // both are found on its parent.
        tile.transform.parent = reflection.transform;
        tile.gameObject.AddComponent<MeshRenderer>();
        WaterTile kept = Add<WaterTile>("Kept tile");
        kept.transform.parent = reflection.transform;
        // This tile's reflection is set beforehand and must not be replaced by the parent's.
        kept.reflection = Add<PlanarReflection>("Own reflection");
        WaterTile alone = Add<WaterTile>("Lone tile");
        PlanarReflection ownReflection = alone.gameObject.AddComponent<PlanarReflection>();
        // One step is enough for the lookup and a first render, since every assertion follows it.
        Engine.Step();

        Assert.Same(reflection, tile.reflection);
        Assert.Same(waterBase, tile.waterBase);
        Assert.Same(tile.transform, reflection.renderedTile);
        Assert.Same(camera, reflection.renderingCamera);
        Assert.Same(tile.transform, waterBase.renderedTile);
        Assert.Same(camera, waterBase.renderingCamera);
        Assert.NotSame(reflection, kept.reflection);
        Assert.Same(ownReflection, alone.reflection);
    }
}

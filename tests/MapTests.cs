/*
 * Drives the shared play scene through clicks and walks to check the mini map. A first click
 * expands it three times over and centres it, moving it further for shown panels. Later clicks on
 * the expanded map place a marker where a ray from the map camera meets terrain, or remove it, and
 * a click outside shrinks the map back. Reaching the marker on x and z removes it. The map cameras
 * switch fog off and set their own ambient colour only while they render. Each test steps once
 * first so the scene's scripts have started.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The map of the example's play scene: a 200 px map at the bottom right of a 1280 x 720 screen, over a camera that sees
// 100 x 100 units of terrain.
public class MapTests : SceneTest {
    readonly PlayScene scene;
    RectTransform map => (RectTransform)scene.navigator.transform;
    MapMarker marker => Object.FindObjectOfType<MapMarker>();

    public MapTests() {
        scene = new PlayScene();
    }

    [Fact]
    public void FirstClickExpandsAndCentresTheMapShiftedForShownPanels() {
        Engine.Step();
        scene.ClickMap(0.5f, 0.5f);
        Assert.True(scene.navigator.isExpanded());
        Near(new Vector3(3, 3, 1), map.localScale);
        Assert.Same(scene.navigator.contractIcon, scene.navigator.scaleIcon.texture);
        // At scale 3 the 200 px map is 600 px across; the rect from 340 to 940 and from 20 to 620
        // puts its centre at 640, 320, the screen middle moved 40 px down.
        Near(new Vector3(-640, 360 - 40, 0), map.anchoredPosition3D);
        Rect rect = scene.navigator.getMapRect();
        Assert.Equal(new Rect(340, 20, 600, 600), rect);

        scene.speciesPanel.SetActive(true);
        scene.hints.getHint();
        // With the species panel and a hint both shown, the map moves a further 150 px left and
        // 100 px down.
        Near(new Vector3(-640 - 150, 360 - 40 - 100, 0), map.anchoredPosition3D);
    }

    [Fact]
    public void ClicksOnTheExpandedMapPlaceAMarkerOverTheTerrainThenRemoveIt() {
        Engine.Step();
        GameObject hill = new GameObject("Hill") { layer = 15 };
        hill.transform.position = new Vector3(25, 0, -25);
        hill.AddComponent<BoxCollider>().size = new Vector3(10, 16, 10);
        // The cloud is on layer 0 and above the hill, yet the marker lands on the hill, so the
        // map's ray skips layer 0 and hits layer 15.
        Add<BoxCollider>("Cloud", new Vector3(25, 50, -25)).size = new Vector3(10, 1, 10);
        scene.ClickMap(0.5f, 0.5f);

        scene.ClickMap(0.75f, 0.25f);
        // A click at 0.75, 0.25 of a 100 unit view centred on the origin is x 25, z -25; the ray
        // meets the hill top at 16 / 2 = 8, and the marker goes 10 above that.
        Near(new Vector3(25, 8 + 10, -25), marker.transform.position);
        scene.ClickMap(0.75f, 0.25f);
        // The next click removes the marker, and the one after places a new one.
        Assert.Null(marker);
        scene.ClickMap(0.25f, 0.75f);
        Near(new Vector3(-25, 10, 25), marker.transform.position);
    }

    [Fact]
    public void WhereTheRayMeetsNoTerrainTheMarkerGoesToTheFallbackPoint() {
        Engine.Step();
        // Moved this far off, the camera sees no terrain, so the marker goes to the fallback point
        // whatever the click.
        scene.mapCamera.transform.position = new Vector3(500, 100, 500);
        scene.ClickMap(0.5f, 0.5f);
        scene.ClickMap(0.5f, 0.5f);
        Near(new Vector3(0, 10, 0), marker.transform.position);
    }

    [Fact]
    public void AClickOutsideTheMapHeaderAndShownSpeciesPanelShrinksTheMap() {
        Engine.Step();
        scene.ClickMap(0.5f, 0.5f);
        // This point is above the map rect, which ends at y 620, but it falls on the header and
        // the map stays open.
        scene.Click(new Vector2(640, 700));
        Assert.True(scene.navigator.isExpanded());
        scene.speciesPanel.SetActive(true);
        // This point is left of the map rect, which starts at x 340, and counts as a click on the
        // species panel while that panel is shown.
        scene.Click(new Vector2(150, 300));
        Assert.True(scene.navigator.isExpanded());

        scene.speciesPanel.SetActive(false);
        scene.Click(new Vector2(150, 300));
        Assert.False(scene.navigator.isExpanded());
        Near(Vector3.one, map.localScale);
        // At scale 1 the 200 px map has its centre 120 px left of and above its anchor, so it
        // keeps 20 px from the corner.
        Near(new Vector3(-120, 120, 0), map.anchoredPosition3D);
        Assert.Same(scene.navigator.expandIcon, scene.navigator.scaleIcon.texture);
    }

    [Fact]
    public void AMarkerReachedOnXAndZIsDestroyedAndTheNextClickPlacesANewOne() {
        Engine.Step();
        scene.ClickMap(0.5f, 0.5f);
        scene.ClickMap(0.75f, 0.25f);
        // Only x and z need to be near the marker, so a height of 60 still counts as reaching it.
        scene.WalkTo(new Vector3(27, 60, -22));
        Assert.Null(marker);
        scene.ClickMap(0.25f, 0.25f);
        Near(new Vector3(-25, 10, -25), marker.transform.position);
    }

    /// <summary>
    /// Records the current camera, fog, ambient light and the caustics light's state each time its
    /// object is rendered.
    /// </summary>
    class RenderProbe : MonoBehaviour {
        public readonly List<(Camera, bool, Color, bool)> seen = new List<(Camera, bool, Color, bool)>();
        public Light caustics;
        void OnWillRenderObject() => seen.Add((Camera.current, RenderSettings.fog, RenderSettings.ambientLight, caustics.enabled));
    }

    [Fact]
    public void MapCamerasRenderWithoutFogInTheirAmbientColourAndRestoreIt() {
        Color ambient = new Color(0.2f, 0.3f, 0.4f);
        RenderSettings.fog = true;
        RenderSettings.ambientLight = ambient;
        RenderProbe probe = Add<RenderProbe>("Probe");
        probe.gameObject.AddComponent<MeshRenderer>();
        probe.caustics = scene.caustics;
        Color mapColour = new Color(0x33 / 255f, 0x66 / 255f, 0x99 / 255f), markerColour = new Color(1, 0x80 / 255f, 0);

        Engine.Step();
        // The map camera renders first with the caustics light off, then the marker camera with it
        // on, each without fog; afterwards fog, ambient light and caustics are as before.
        Assert.Equal(new[] { (scene.mapCamera, false, mapColour, false), (scene.markerCamera, false, markerColour, true) }, probe.seen);
        Assert.True(RenderSettings.fog);
        Assert.Equal(ambient, RenderSettings.ambientLight);
        Assert.True(scene.caustics.enabled);

        // With controlFog off, fog stays on during both renders while the ambient colours still
        // change.
        Object.FindObjectOfType<MiniMapCameraController>().controlFog = false;
        probe.seen.Clear();
        Engine.Step();
        Assert.Equal(new[] { (scene.mapCamera, true, mapColour, false), (scene.markerCamera, true, markerColour, true) }, probe.seen);
    }
}

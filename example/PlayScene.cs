using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objects that the play scene holds, built in code as the engine would load them, and the user's walking and clicking.
/// </summary>
public class PlayScene {
    public SimRVR_Character player;
    public SpeciesTracker tracker;
    public Insect[] insects;
    public SpeciesSelectors selectors;
    public HintManager hints;
    public RectTransform header;
    public GameObject speciesPanel;
    public MapNavigator navigator;
    public Camera mapCamera;
    public Camera markerCamera;
    public Light caustics;
    public LanguageToggle language;
    public TranslatablePrompt prompt;
    readonly RectTransform canvas;

    public PlayScene() {
        Engine.SetScreen(1280, 720);
        canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).GetComponent<RectTransform>();
        canvas.sizeDelta = new Vector2(1280, 720);
        canvas.pivot = new Vector2(0, 0);

        player = new GameObject("Player").AddComponent<SimRVR_Character>();
        player.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        player.transform.position = new Vector3(0, 1, -40);

        GameObject terrain = new GameObject("Terrain") { layer = 15 };
        BoxCollider ground = terrain.AddComponent<BoxCollider>();
        ground.center = new Vector3(0, -5, 0);
        ground.size = new Vector3(100, 10, 100);

        tracker = new GameObject("SpeciesTracker").AddComponent<SpeciesTracker>();
        tracker.species = new[] { NewSpecies(SpeciesInfo.SpeciesType.SpeciesA, 2, -40), NewSpecies(SpeciesInfo.SpeciesType.SpeciesB, 1, -90) };
        tracker.insectFlagPrefab = Engine.Prefab(new GameObject("Flag"));
        tracker.insectFlagPrefab.AddComponent<MeshRenderer>();
        SpeciesInfo infoA = NewInfo(SpeciesInfo.SpeciesType.SpeciesA, 12), infoB = NewInfo(SpeciesInfo.SpeciesType.SpeciesB, 8.5f);
        AudioClip foundSound = new AudioClip { name = "found", length = 1 };
        insects = new[] { NewInsect(infoA, new Vector3(10, 0, 0), foundSound), NewInsect(infoA, new Vector3(-20, 0, 10), foundSound), NewInsect(infoB, new Vector3(0, 0, 20), foundSound) };

        selectors = new GameObject("SpeciesSelectors").AddComponent<SpeciesSelectors>();
        selectors.speciesSelectors = Enumerable.Range(0, 3).Select(i => UI<RawImage>("Selector " + i, new Vector2(0, 0), new Vector2(60 + 70 * i, 60), new Vector2(60, 60))).ToList();
        selectors.selectorBox = UI<RectTransform>("Selector box", new Vector2(0, 0), new Vector2(0, 0), new Vector2(64, 64));

        header = UI<RectTransform>("Header", new Vector2(0.5f, 1), new Vector2(0, -40), new Vector2(1280, 80));
        RawImage hint = UI<RawImage>("Hint", new Vector2(0, 1), new Vector2(150, -130), new Vector2(300, 100));
        hints = new GameObject("HintManager").AddComponent<HintManager>();
        hints.hint = hint;
        hints.headerPanel = header;

        speciesPanel = UI<RectTransform>("Species info", new Vector2(0, 0.5f), new Vector2(150, 0), new Vector2(300, 400)).gameObject;
        speciesPanel.SetActive(false);
        navigator = UI<RawImage>("Map", new Vector2(1, 0), new Vector2(-120, 120), new Vector2(200, 200)).gameObject.AddComponent<MapNavigator>();
        navigator.mapScale = new Vector3(3, 3, 1);
        navigator.speciesInfoPanel = speciesPanel;
        navigator.headerPanel = header.gameObject;
        navigator.hintPanel = hint.gameObject;
        navigator.expandIcon = new Texture { name = "expand" };
        navigator.contractIcon = new Texture { name = "contract" };
        navigator.scaleIcon = UI<RawImage>("Scale icon", new Vector2(1, 0), new Vector2(-30, 30), new Vector2(20, 20));
        navigator.scaleIcon.texture = navigator.expandIcon;
        navigator.markerPrefab = Engine.Prefab(new GameObject("Map marker"));
        navigator.markerPrefab.AddComponent<MapMarker>().destroyDistance = 5;

        new GameObject("MiniMapCameraController").AddComponent<MiniMapCameraController>();
        caustics = new GameObject("Caustics").AddComponent<Light>();
        mapCamera = NewCamera("Map camera");
        mapCamera.gameObject.AddComponent<MiniMap>().mapHexColor = "#336699";
        mapCamera.GetComponent<MiniMap>().caustics = caustics;
        navigator.mapCamera = mapCamera;
        markerCamera = NewCamera("Map marker camera");
        markerCamera.gameObject.AddComponent<MapMarkerCamera>().hexColor = "#FF8000";

        language = new GameObject("Language toggle").AddComponent<LanguageToggle>();
        GameObject promptObject = new GameObject("Prompt");
        promptObject.SetActive(false);
        prompt = promptObject.AddComponent<TranslatablePrompt>();
        prompt.instructionsEN = Child(promptObject, "Instructions EN");
        prompt.instructionsJP = Child(promptObject, "Instructions JP");
        promptObject.SetActive(true);
    }

    // Moves the player there over a few frames.
    public void WalkTo(Vector3 target, int steps = 10) {
        Vector3 start = player.transform.position;
        for (int i = 1; i <= steps; i++) {
            player.transform.position = start + (target - start) * ((float)i / steps);
            Engine.Step();
        }
    }

    // The press is seen on one frame; a button's click comes on the next, at release.
    public void Click(Vector2 point, Action onClick = null) {
        Engine.Click(point);
        Engine.Step();
        if (onClick == null) return;
        onClick();
        Engine.Step();
    }

    public void ClickMap(float u, float v) {
        Rect map = navigator.getMapRect();
        Click(new Vector2(map.x + u * map.width, map.y + v * map.height), navigator.mapClicked);
    }

    public T UI<T>(string name, Vector2 anchor, Vector2 position, Vector2 size) where T : Component {
        RectTransform rect = (RectTransform)new GameObject(name, typeof(RectTransform), typeof(T)).transform;
        rect.parent = canvas;
        rect.anchorMin = anchor;
        rect.sizeDelta = size;
        rect.anchoredPosition3D = position;
        return rect.GetComponent<T>();
    }

    Species NewSpecies(SpeciesInfo.SpeciesType type, int insectCount, float y) {
        return new Species {
            speciesType = type,
            found = new Texture { name = type + " found" },
            hintIcons = new List<Texture> { new Texture { name = type + " hint 1" }, new Texture { name = type + " hint 2" } },
            trackers = Enumerable.Range(0, insectCount).Select(i => UI<RawImage>(type + " tracker " + i, new Vector2(1, 1), new Vector2(-40 - 50 * i, y), new Vector2(40, 40))).ToArray(),
        };
    }

    static SpeciesInfo NewInfo(SpeciesInfo.SpeciesType type, float size) {
        return new SpeciesInfo { name = type.ToString(), speciesType = type, size = size, insectFlagMaterial = new Material { name = type + " flag" } };
    }

    static Insect NewInsect(SpeciesInfo info, Vector3 position, AudioClip foundSound) {
        GameObject go = new GameObject(info.name + " insect");
        go.transform.position = position;
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        go.AddComponent<AudioSource>().clip = new AudioClip { name = "buzz", length = 3 };
        Insect insect = go.AddComponent<Insect>();
        insect.speciesInfo = info;
        insect.foundIndicator = foundSound;
        insect.ruler = Child(go, "Ruler").AddComponent<Ruler>();
        insect.ruler.measurement = insect.ruler.gameObject.AddComponent<TextMesh>();
        insect.marker = Child(go, "Marker");
        insect.insectFlagParent = Child(go, "Flags").transform;
        return insect;
    }

    // Looks straight down on the terrain from above.
    static Camera NewCamera(string name) {
        Camera camera = new GameObject(name).AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 100, 0);
        camera.transform.rotation = Quaternion.AngleAxis(90, new Vector3(1, 0, 0));
        camera.orthographicSize = 50;
        camera.aspect = 1;
        return camera;
    }

    static GameObject Child(GameObject parent, string name) {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        return child;
    }
}

/*
 * Swaps scene render settings only while the attached camera renders: ambient light becomes
 * mapHexColor, the caustics light is switched off, and fog is disabled when the shared
 * MiniMapCameraController asks for it. OnPostRender undoes each change.
 */
using UnityEngine;


public class MiniMap : MonoBehaviour {

    [Tooltip("Stylistic lighting for map effects.")]
    public Light caustics;
    private Color ambientColor;
    private Color mapColor;
    private bool fog;
    public string mapHexColor;
    private MiniMapCameraController camController;
   

    // Use this for initialization
    void Start () {
        // Captured once at start; every OnPostRender restores this value.
        ambientColor = RenderSettings.ambientLight;
        camController = FindObjectOfType<MiniMapCameraController>();
    }

    void OnPreCull()
    {
        if (camController.controlFog)
        {
            fog = RenderSettings.fog;
            RenderSettings.fog = false;
        }
        ColorUtility.TryParseHtmlString(mapHexColor, out mapColor);
        RenderSettings.ambientLight = mapColor;
        if (caustics != null)
        {
            caustics.enabled = false;
        }
    }

    void OnPostRender()
    {
        if (camController.controlFog)
        {
            RenderSettings.fog = fog;
        }
        RenderSettings.ambientLight = ambientColor;
        if (caustics != null)
        {
            // Re-enables caustics unconditionally, regardless of its state before OnPreCull.
            caustics.enabled = true;
        }
    }
}

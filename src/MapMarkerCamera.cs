/*
 * Sets ambient light to hexColor while this camera renders, optionally disabling fog, then
 * restores both afterwards.
 */
using UnityEngine;

public class MapMarkerCamera : MonoBehaviour {

    private Color ambientColor;
    private Color color;
    private bool fog;
    public string hexColor;
    private MiniMapCameraController camController;

    // Use this for initialization
    void Start () {
        // Captured once, so OnPostRender restores this start value each frame.
        ambientColor = RenderSettings.ambientLight;
        camController = FindObjectOfType<MiniMapCameraController>();
    }

    void OnPreCull()
    {
        if (camController.controlFog)
        {
            // Saved just before disabling so OnPostRender can restore it.
            fog = RenderSettings.fog;
            RenderSettings.fog = false;
        }
        ColorUtility.TryParseHtmlString(hexColor, out color);
        RenderSettings.ambientLight = color;
    }

    void OnPostRender()
    {
        if (camController.controlFog)
        {
            RenderSettings.fog = fog;
        }
        RenderSettings.ambientLight = ambientColor;
    }
}

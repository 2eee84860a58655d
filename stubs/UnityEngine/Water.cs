// Stand-ins for the water renderer's reflection and base components that WaterTile hands each render to: they keep the last tile and camera.
using UnityEngine;

public class WaterTileReceiver : MonoBehaviour {
    public Transform renderedTile;
    public Camera renderingCamera;

    public void WaterTileBeingRendered(Transform tr, Camera currentCam) {
        renderedTile = tr;
        renderingCamera = currentCam;
    }
}

public class PlanarReflection : WaterTileReceiver { }

public class WaterBase : WaterTileReceiver { }

using UnityEngine;

/// <summary>
/// Shared setting that MiniMap and MapMarkerCamera find with FindObjectOfType.
/// </summary>
public class MiniMapCameraController : MonoBehaviour {

    public bool controlFog = true; //indicates whether or not map cameras switch fog off while rendering

}

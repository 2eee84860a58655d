using UnityEngine;

public class lookAtCam : MonoBehaviour {
    private Camera cam;

	// Use this for initialization
	void Start () {
        cam = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
        // Points forward along the camera-to-object line, facing away from the camera, with world
        // up kept.
        transform.rotation = Quaternion.LookRotation(transform.position - cam.transform.position, Vector3.up);
	}
}

using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Holds a mouse look controller and a UI canvas, both assigned in the inspector.
/// </summary>
public class GameModeManager : MonoBehaviour {

    private enum GameMode { MOVE, INTERACT};
    public MouseLookController mouseLook;
    public Canvas uiCanvas;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

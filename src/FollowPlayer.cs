using UnityEngine;

public class FollowPlayer : MonoBehaviour {

    private SimRVR_Character player;
    private Vector3 playerPos;
    private Vector3 pos;

	// Use this for initialization
	void Start () {
        player = FindObjectOfType<SimRVR_Character>();
	}
	
	// Update is called once per frame
	void Update () {
        playerPos = player.transform.position;
        // Follows the player on x and z only; this object keeps its own height every frame.
        pos = new Vector3(playerPos.x, this.transform.position.y, playerPos.z);
        this.transform.position = pos;
	}
}

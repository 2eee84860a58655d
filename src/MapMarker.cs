using UnityEngine;

//Script for in game map marker that will be destroyed when player reaches it
public class MapMarker : MonoBehaviour {

    private SimRVR_Character player;
    private MapNavigator mapNav;

    [Tooltip("Marker that will actually show up on the map.")]
    public Transform marker;

    [Tooltip("Distance between the marker and the player at which the marker will be destroyed.")]
    public float destroyDistance = 30f;

    // Use this for initialization
    void Start () {
        player = FindObjectOfType<SimRVR_Character>();
        mapNav = FindObjectOfType<MapNavigator>();
    }

    //Sees if marker is close to player
    void checkDistance()
    {
        // Measured on x and z only: the marker is moved to the player's height before comparing.
        Vector3 markerPos = new Vector3(this.transform.position.x, player.transform.position.y, this.transform.position.z);
        if(Vector3.Distance(player.transform.position, markerPos) < destroyDistance)
        {
            // Clears the navigator's flag so the next click on the expanded map places a new
            // marker.
            mapNav.setMarkerPlaced(false);
            Destroy(this.gameObject);
        }
    }

	// Update is called once per frame
	void Update () {
        checkDistance();
    }
}

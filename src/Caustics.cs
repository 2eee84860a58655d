using UnityEngine;

/// <summary>
/// Keeps the caustics at height 218 under the player's x and z.
/// </summary>
public class Caustics : MonoBehaviour {
    public Transform player;
	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Follows player around.
        transform.position = new Vector3(player.transform.position.x, 218, player.transform.position.z);
	}
}

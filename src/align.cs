using UnityEngine;

public class align : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}
    public bugBehavior parentBug;


    // Update is called once per frame
    void Update () {
        if (parentBug.moving) {
            
            Quaternion targetRotation = Quaternion.LookRotation(parentBug.currentDestination.position - transform.position);

            // Turns at most 0.3 degrees per frame, so turning speed scales with frame rate.
            Quaternion turnRotation = Quaternion.RotateTowards(transform.rotation, targetRotation, .3f);

            transform.rotation = turnRotation;
        }
    }
}

/*
 * Moves a bug around the Destinations list in a loop with a NavMeshAgent when navMeshAgent is set,
 * randomly starts and stops it, and keeps the animator's moving flag in step. It can also tilt the
 * bug to the ground below it each frame. align reads currentDestination to turn the model toward
 * the target.
 */
using UnityEngine;
using UnityEngine.AI;


public class bugBehavior : MonoBehaviour {

    public GameObject[] Destinations;

    public bool moving= true;

    public bool alignWithTerrain= true;

    public bool navMeshAgent = true;

    private NavMeshAgent agent;

    internal Transform currentDestination;

    private int index = 0;

    public Animator animator;

    public float moveThreshold= 2.0f;

    // Use this for initialization
    void Start () {
        if (navMeshAgent) {
            agent = GetComponent<NavMeshAgent>();

            agent.SetDestination(Destinations[index].transform.position);
        }

        animator = GetComponentInChildren<Animator>();

        if (!moving) {
            if (navMeshAgent) {
                agent.isStopped = true;
            }
            animator.SetBool("moving", false);
        }
        else {
            if (navMeshAgent) {
                agent.isStopped = false;
            }
            animator.SetBool("moving", true);
        }
        if (navMeshAgent || Destinations.Length > 0) {
            currentDestination = Destinations[index].transform;
        }
    }

    /// <summary>
    /// Flips moving, then applies the new state to the agent and animator the same way Start
    /// applies the initial state.
    /// </summary>
    private void ToggleMovement() {
        if (moving) {
            moving = false;
        }
        else {
            moving = true;
        }

        if (!moving) {
            if (navMeshAgent) {
                agent.isStopped = true;
            }
            animator.SetBool("moving", false);
        }
        else {
            if (navMeshAgent) {
                agent.isStopped = false;
            }
            animator.SetBool("moving", true);
        }
    }

    // Update is called once per frame
    void Update () {
        // Random.Range with ints returns 0 to 199, so with moveThreshold 2 only the values 0 and 1
        // toggle: a 1 in 100 chance each frame.
        if (Random.Range(0, 200) < moveThreshold) {
            ToggleMovement();
        }

        if (alignWithTerrain) {
            RaycastHit hit;
            Vector3 fwd = transform.TransformDirection(Vector3.down);

            if (Physics.Raycast(transform.position, fwd, out hit)) {

                Quaternion targetRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);

                // Replaces the whole local rotation with the tilt from up to the surface normal.
                transform.localRotation = targetRotation;
            }
        }
        if (moving) {
            // Without a NavMeshAgent the distance stays 2, above the 1 unit threshold, so the
            // destination index does not advance.
            float dist = 2.0f;
            if (navMeshAgent) {
                dist = Vector3.Distance(this.gameObject.transform.position, currentDestination.position);
            }

            if (dist < 1.0) {
                index++;
                if (index >= Destinations.Length) {
                    index = 0;
                }

                if (navMeshAgent) {
                    agent.SetDestination(Destinations[index].transform.position);
                    currentDestination = Destinations[index].transform;
                }
            }
        }
    }
}

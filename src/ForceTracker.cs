/*
 * Holds a single public boolean flag, forceAdded, for other components.
 */
using UnityEngine;

public class ForceTracker : MonoBehaviour {

    public bool forceAdded;
}

using System.Collections.Generic;
using UnityEngine;

public class Turbulence : MonoBehaviour {

    [Tooltip("Indicates whether the turbulence will be applied to only one layer of rigidbodies or if it will be applied to all rigidbodies in range regardless of their layers.")]
    public bool applyByLayer;

    [Tooltip("Indexes of layers to apply the turbulence to. (This will only be used if applyByLayer equals true.")]
    public List<int> turbulenceLayers;

    [Tooltip("Intensity of the force.")]
    public float intensity = 100f;

    [Tooltip("Range of turbulence.")]
    public float turbulenceRange = 10f;


    /// <summary>
    /// The random offset is drawn from this range, so min should not exceed max.
    /// </summary>
    public float minOffset = -0.5f;
    public float maxOffset = 0.5f;

    // Function to see if the object can be applied the turbulence and apply turbulence to it
    void addTurbulence (Collider col){
        
        // Retrieve the rigidbody component and the force tracker
        Rigidbody rb = col.GetComponent<Rigidbody> ();
        ForceTracker tracker = col.GetComponent<ForceTracker>();
        // Each object is pushed only once; the tracker flag blocks repeat pushes on later entries,
        // and objects lacking a rigidbody or tracker are skipped.
        if (rb != null && tracker != null && !tracker.forceAdded) {
            var force = transform.forward * intensity;
            var offset = Random.Range(minOffset, maxOffset);
            // The same offset shifts both the force and the point of application along all three
            // axes, e.g. offset 0.2 adds 0.2 to each force component and moves the point by (0.2,
            // 0.2, 0.2), which gives some spin.
            rb.AddForceAtPosition(force + offset * Vector3.one, rb.transform.position + offset * Vector3.one );
            tracker.forceAdded = true;
        }
    }

    // Check the turbulence layer and apply the force accordingly
    private void OnTriggerEnter(Collider other) {
        if (applyByLayer) {
            // Layer filtering uses layer indexes, not a layer mask.
            if (turbulenceLayers.Contains(other.gameObject.layer)) {
                addTurbulence(other);
            }
        } else {
            addTurbulence(other);
        }
        
	}
}

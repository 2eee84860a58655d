using UnityEngine;

/// <summary>
/// The player. Finds an insect the first time it enters the insect's trigger, and shows its ruler while inside.
/// </summary>
public class SimRVR_Character : MonoBehaviour {

    private SpeciesTracker speciesTracker;

    // Use this for initialization
    void Start () {
        speciesTracker = FindObjectOfType<SpeciesTracker>();
    }

    private void OnTriggerEnter(Collider other) {
        Insect insect = other.GetComponent<Insect>();
        if (insect == null) {
            return;
        }
        if (!insect.found) {
            insect.found = true;
            insect.foundInsect(speciesTracker.insectFlagPrefab);
            speciesTracker.foundInsect(insect.speciesInfo.speciesType);
            insect.GetComponent<AudioSource>().PlayOneShot(insect.foundIndicator);
        }
        if (insect.ruler != null) {
            insect.ruler.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other) {
        Insect insect = other.GetComponent<Insect>();
        if (insect != null) {
            insect.leftInsect();
        }
    }
}

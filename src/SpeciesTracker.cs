/*
 * Counts found insects per species, marks each find on that species' tracker images and passes
 * each counted find to HintManager. SpeciesSelectors reads the same species array through
 * getSpecies to build its selector row.
 */
using UnityEngine;

public class SpeciesTracker : MonoBehaviour
{
    // The type of species to track
    public Species[] species;
    HintManager hintManager;
    public GameObject insectFlagPrefab;

    // Start is called before the first frame update
    void Start()
    {
    	hintManager = FindObjectOfType<HintManager>();
    }

    /// <summary>
    /// Each species fills its tracker slots in order, up to their count. With 3 trackers and
    /// insectsFound at 2, slot 2 gets the found texture and the count becomes 3. Later finds of
    /// that species change nothing and send no hint.
    /// </summary>
    public void foundInsect(SpeciesInfo.SpeciesType speciesType) {
    	Species foundSpecies = getSpeciesByType(speciesType);
    	if (foundSpecies != null) {
            int insectsFound = foundSpecies.insectsFound;
    		if (insectsFound < foundSpecies.trackers.Length) {
    			foundSpecies.trackers[insectsFound].texture = foundSpecies.found;
    			foundSpecies.insectsFound++;
    			hintManager.foundInsect(foundSpecies);
    		}
    	} else {
    		Debug.Log("Species not found in speciesTracker");
    	}
    }

	/// <summary>
	/// Returns the first species whose type matches, or null when none does.
	/// </summary>
	Species getSpeciesByType(SpeciesInfo.SpeciesType speciesType) {
		foreach (Species species in species) {
    		if (species.speciesType.Equals(speciesType)) {
    			return species;
    		}
    	}
    	return null;
	}

	public Species[] getSpecies() {
		return species;
	}

    // Update is called once per frame
    void Update()
    {
        
    }
}

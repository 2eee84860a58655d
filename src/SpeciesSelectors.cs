/*
 * Fills a row of species selector images from the species list that SpeciesTracker holds and
 * places a highlight box over the first one when the scene starts. Selectors beyond the number of
 * species are hidden, and other code can move the box later through moveSelectorBox.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpeciesSelectors : MonoBehaviour
{
	public List<RawImage> speciesSelectors;
	SpeciesTracker speciesTracker;
	public RectTransform selectorBox;

    // Start is called before the first frame update
    void Start()
    {
    	speciesTracker = FindObjectOfType<SpeciesTracker>();
    	// The tracker reference must be set first, because initialization reads its species array.
    	intitializeSpeciesSelectors();
    	moveSelectorBox(speciesSelectors[0].rectTransform.position);        
    }

    void intitializeSpeciesSelectors() {
    	Species[] species = speciesTracker.getSpecies();
    	int i = 0;
    	foreach (RawImage rawImage in speciesSelectors) {
    		// The index advances only when a species is assigned, so with 2 species and 4
    		// selectors, selectors 0 and 1 get textures and selectors 2 and 3 are deactivated.
    		if (i < species.Length) {
    			rawImage.texture = species[i].found;
    			i++;
    		} else {
    			rawImage.gameObject.SetActive(false);
    		}
    	}
    }

    public void moveSelectorBox(Vector3 position) {
    	selectorBox.position = position;
    }
}

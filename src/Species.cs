using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Species {

    public SpeciesInfo.SpeciesType speciesType;

    [Tooltip("Icon put in a tracker when an insect of the species is found.")]
    public Texture found;

    [Tooltip("One tracker for each insect of the species to find.")]
    public RawImage[] trackers;

    public List<Texture> hintIcons;

    public int insectsFound;

    public int getInsectCount() {
        return trackers.Length;
    }
}

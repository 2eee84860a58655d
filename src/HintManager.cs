/*
 * Picks and shows a hint icon for a species that still has insects to find, weighting the pick by
 * how many remain. Start reads the species from SpeciesTracker, fills the remaining counts and
 * hint allowances, hides the hint panel and caches the header's screen rect. getHint recomputes
 * counts, draws a species and shows one of its icons, then recenters the map through MapNavigator.
 * Update hides the hint on an outside click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HintManager : MonoBehaviour {

    private Species[] species;
    /// <summary>
    /// Insects still to find per species; only species with at least one left are keys.
    /// </summary>
    private Dictionary<Species, int> insectsToBeFound;
    /// <summary>
    /// Hints each species may still receive before allowances are refilled, starting at its
    /// remaining insect count.
    /// </summary>
    private Dictionary<Species, int> hintTracker;
    public RawImage hint;
    internal GameObject hintPanel;
    public RectTransform headerPanel;
    private Rect headerPanelRect;
    private MapNavigator mapNavigator;

    // Use this for initialization
    void Start () {
        species = FindObjectOfType<SpeciesTracker>().species;

        insectsToBeFound = new Dictionary<Species, int>();
        hintTracker = new Dictionary<Species, int>();

        calculateInsectsToFindCount();
        resetHintTracker();

        hintPanel = hint.gameObject;
        hintPanel.SetActive(false);

        mapNavigator = FindObjectOfType<MapNavigator>();
        // Computed once here and reused by every click test in hideHint.
        headerPanelRect = mapNavigator.rectTransformToWorldRect(headerPanel);
    }

    public void getHint()
    {
        // Also rebuilds insectsToBeFound, which the loops below read.
        int speciesCount = calculateInsectsToFindCount();
        if (speciesCount > 0)
        {
            Dictionary<Species, float> hintMap = new Dictionary<Species, float>();
            //Calculation of probability of hint proc for particular species based on number of insects left
            foreach (var pair in insectsToBeFound)
            {
                Species s = pair.Key;
                float hintPercent = (float)insectsToBeFound[s] / speciesCount;
                hintMap.Add(s, hintPercent);
            }

            /* Assigning hints to species based on hint map
             * Depleting probability of future hints of
             * a certain species by decrementing hintTracker when hint is procced
             */
            bool hintFound = false;
            while (!hintFound)
            {
                bool allHintsProccedForIteration = true;
                float rand = Random.Range(0.0f, 1.0f);
                float hintBoundary = 0;
                foreach (var pair in hintMap)
                {
                    Species s = pair.Key;
                    // Running sum, so each species owns the band from the previous sum to this
                    // one; with 3 and 1 insects left, shares are 0.75 and 0.25, and a rand of 0.8
                    // picks the second.
                    hintBoundary += pair.Value;

                    if (!hintTracker.ContainsKey(s))
                    {
                        hintTracker.Add(s, insectsToBeFound[s]);
                    }
                    // A draw landing in a spent species' band yields nothing, so the while loop
                    // draws again.
                    if(hintTracker[s] > 0)
                    {
                        allHintsProccedForIteration = false;
                        // rand fell inside this species' own band.
                        if (rand >= hintBoundary - pair.Value && rand < hintBoundary)
                        {
                            hintFound = true;
                            hintTracker[s]--;
                            int iconIndex = Random.Range(0, s.hintIcons.Count);
                            Texture icon = s.hintIcons[iconIndex];
                            // With a null icon the allowance is still spent but the panel stays
                            // hidden.
                            if(icon != null)
                            {
                                hint.texture = icon;
                                hintPanel.SetActive(true);
                            }
                            break;
                        }
                    }   
                }

                //reset hintTracker when all species proccs have been used
                if (allHintsProccedForIteration)
                {
                    // Refilling makes every remaining species eligible again, so a later pass can
                    // end the loop.
                    resetHintTracker();
                }
            }
        }

        mapNavigator.centerMapOnOpenScreen();
    }

    public void foundInsect(Species speciesFound)
    {
        // The species must already be a key in hintTracker, or the indexer throws.
        if(hintTracker[speciesFound] > 0)
        {
            hintTracker[speciesFound]--;
        }
    }

    private void resetHintTracker()
    {
        foreach (var pair in insectsToBeFound)
        {
            Species s = pair.Key;
            int insectNum = pair.Value;
            if (!hintTracker.ContainsKey(s))
            {
                hintTracker.Add(s, insectNum);
            }
            else
            {
                hintTracker[s] = insectNum;
            }
        }
    }

    //checks species info to see how many insects are left for that particular species
    private int calculateInsectsToFindCount()
    {
        insectsToBeFound.Clear();
        int speciesCount = 0;

        for (int s = 0; s < species.Length; s++)
        {
            Species specie = species[s];
            // Zero or negative remainders are dropped, so finished species are never offered.
            int insectsLeft = specie.getInsectCount() - specie.insectsFound;

            if (insectsLeft > 0)
            {
                insectsToBeFound.Add(specie, insectsLeft);
                // This total is getHint's denominator; zero means getHint shows no hint.
                speciesCount += insectsLeft;
            }
        }

        return speciesCount;
    }

    private void hideHint()
    {
        //hides hint if clicked away from header and map while the map is not expanded
        if (hintPanel != null && hintPanel.activeSelf)
        {
            // Clicks on the header or map, or while the map is expanded, keep the hint open.
            if (Input.GetMouseButtonDown(0) && !headerPanelRect.Contains(Input.mousePosition) && !mapNavigator.getMapRect().Contains(Input.mousePosition) && !mapNavigator.isExpanded())
            {
                hintPanel.SetActive(false);
                mapNavigator.centerMapOnOpenScreen();
            }
        }
    }

    private void Update()
    {
        hideHint();
    }
}

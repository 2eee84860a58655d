/*
 * Links a bug in the scene to its BugButton, a ruler showing its length and a marker. The ruler
 * and marker start hidden; foundBug marks the button found and shows both, while leftBug hides
 * only the ruler again.
 */
using UnityEngine;

public class BugInfoData : MonoBehaviour {

    public string SpeciesName= string.Empty;

    public string CommonName= string.Empty;

    [Tooltip("Index of species in SpeciesTracker array.")]
    public int speciesType;

    public BugButton bugButton;

    internal bool found;

    public GameObject marker;
    public Ruler ruler;

    [Tooltip("Length in millimeters.")]
    public float length;

    [Tooltip("Indicator sound played when bug is found.")]
    public AudioClip foundIndicator;

    // Use this for initialization
    void Start () {
		if(ruler != null) {
            ruler.gameObject.SetActive(false);
            // A length of 12.5 gives the label text "12.5 mm"; the text is set once here while the
            // ruler is still hidden.
            ruler.measurement.text = length + " mm";
        }
        if(marker != null) {
            marker.SetActive(false);
        }
    }

    public void foundBug() {
        if(bugButton != null) {
            bugButton.found = true;
        }

        if (ruler != null) {
            ruler.gameObject.SetActive(true);
        }

        if (marker != null) {
            marker.SetActive(true);
        }
    }

    public void leftBug() {
        if (ruler != null) {
            ruler.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}

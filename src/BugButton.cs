/*
 * Keeps a button's icon in step with the found flag and, when pressed, fills a photo panel and an
 * info panel with either the bug's own sprites or blank defaults. Update reapplies the icon every
 * frame, so when other code sets found, as BugInfoData does, the icon changes on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BugButton : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
    [Tooltip("Has the species be found?")]
    public bool found;

    // Update is called once per frame
    void Update () {
        // The icon is reassigned every frame rather than only on change, so it always matches
        // found.
        if (found) {
            GetComponent<Button>().image.sprite = foundIcon;
        }
        else {
            GetComponent<Button>().image.sprite = missingIcon;
        }
    }

    public void FindBug() {
        found = true;
        GetComponent<Button>().image.sprite = foundIcon;
    }

    [Tooltip("Icon for used before species is found")]
    public Sprite missingIcon;

    [Tooltip("Icon for used after species is found")]
    public Sprite foundIcon;

    [Tooltip("blank photo")]
    public Sprite defaultPhoto;

    [Tooltip("blank info graphic")]
    public Sprite defaultInfoGraphic;

    [Tooltip("photo of the bug to use")]
    public Sprite bugPhoto;

    [Tooltip("info graphic to use for the bug")]
    public Sprite bugInfoGraphic;

    [Tooltip("Where to put the photo")]
    public Image bugPhotoPanel;

    [Tooltip("where to put info graphic")]
    public Image bugInfoPanel;

    public void PressBugButton() {
        if (found) {
            bugPhotoPanel.sprite = bugPhoto;
            bugInfoPanel.sprite = bugInfoGraphic;
        }
        else {
            bugPhotoPanel.sprite = defaultPhoto;
            bugInfoPanel.sprite = defaultInfoGraphic;
        }
    }
}

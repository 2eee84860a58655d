using UnityEngine;

public class Insect : MonoBehaviour {

    internal bool found;
    public GameObject marker;
    public Ruler ruler;
    [Tooltip("Indicator sound played when insect is found.")]
    public AudioClip foundIndicator;
    public SpeciesInfo speciesInfo;
    private AudioSource insectSound;
    public Transform insectFlagParent; //rotated object that the insect flag will orbit

    // Use this for initialization
    void Start () {
		if(ruler != null)
        {
            ruler.gameObject.SetActive(false);
            // Label shows the size in millimetres, e.g. "12 mm".
            ruler.measurement.text = speciesInfo.size + " mm";
        }
        if (marker != null)
        {
            marker.SetActive(false);
        }

        insectSound = GetComponent<AudioSource>();
        // Requires an AudioSource on this object; its clip is optional.
        if(insectSound.clip != null)
        {
            insectSound.time = Random.Range(0, insectSound.clip.length); //starts from random part of clip to simular more actively moving insects
        }
	}

    //display insect marker and flag on map; display ruler when inspected by player
    public void foundInsect(GameObject flagPrefab)
    {
        if (marker != null)
        {
            marker.SetActive(true);
        }

        // Each call adds a new flag, parented to insectFlagParent so it moves with that rotated
        // object.
        GameObject flag = Instantiate(flagPrefab, insectFlagParent.position, insectFlagParent.rotation, insectFlagParent); //instantiates
        MeshRenderer flagRenderer = flag.GetComponent<MeshRenderer>();
        flagRenderer.material = speciesInfo.insectFlagMaterial;
    }

    public void leftInsect()
    {
        if (ruler != null)
        {
            ruler.gameObject.SetActive(false);
        }
    }
}

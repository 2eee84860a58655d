using UnityEngine;

public class Ruler : MonoBehaviour {

    [Tooltip("Label of the ruler.")]
    public TextMesh measurement;
}

using UnityEngine;

public class MouseLookController : MonoBehaviour {
}

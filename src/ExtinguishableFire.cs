using UnityEngine;

public class ExtinguishableFire : MonoBehaviour {

    public void Extinguish() {
        foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>()) {
            system.Stop();
        }
    }
}

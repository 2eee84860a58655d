using UnityEngine;

/// <summary>
/// Serializable so examples can be edited in the Inspector.
/// </summary>
[System.Serializable]
public class ParticleExamples
{
    public string title;
    [TextArea]
    public string description;
    public bool isWeaponEffect = false;

    //public System effect prefab
    public GameObject particleSystemGO;

    //public holders for offset position and rotation of prefab
    public Vector3 particlePosition;
    public Vector3 particleRotation;

}

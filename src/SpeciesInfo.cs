using UnityEngine;

/// <summary>
/// Species data shared by all insects of the species.
/// </summary>
public class SpeciesInfo : ScriptableObject {

    public enum SpeciesType { SpeciesA, SpeciesB, SpeciesC, SpeciesD };

    public SpeciesType speciesType;

    [Tooltip("Size in millimeters.")]
    public float size;

    [Tooltip("Material of the flag shown over a found insect.")]
    public Material insectFlagMaterial;
}

using UnityEngine;

/// <summary>
/// Sets the water quality based on an enum.
/// </summary>
public enum WaterQuality { High = 2, Medium = 1, Low = 0 }

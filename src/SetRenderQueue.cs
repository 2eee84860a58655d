/*
 * Sets render queues once at Start on this renderer's shared materials, changing every renderer
 * that shares them.
 */
using UnityEngine;
[AddComponentMenu("Effects/SetRenderQueue"), RequireComponent(typeof(Renderer))]
public class SetRenderQueue : MonoBehaviour
{
	public int queue = 1;

	public int[] queues;

	protected void Start()
	{
		if (!GetComponent<Renderer>() || !GetComponent<Renderer>().sharedMaterial || queues == null)
		{
			return;
		}
		GetComponent<Renderer>().sharedMaterial.renderQueue = queue;
		// Stops at the shorter array; queues[0] overwrites queue on material 0.
		for (int i = 0; i < queues.Length && i < GetComponent<Renderer>().sharedMaterials.Length; i++)
		{
			GetComponent<Renderer>().sharedMaterials[i].renderQueue = queues[i];
		}
	}
}

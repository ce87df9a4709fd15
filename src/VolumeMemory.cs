/*
 * Singleton that holds the three volume levels VolumeInit reads and writes.
 */
using UnityEngine;

public class VolumeMemory : GlobalSingletonBehaviour<VolumeMemory> {
	public float static_Fon=0.5f;
	public float static_Voice=1.0f;
	public float static_Other=0.5f;
}

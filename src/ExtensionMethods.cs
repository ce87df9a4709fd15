/*
 * Adds GameObject extensions that destroy the object, with an optional delay in seconds.
 */
using UnityEngine;

public static class ExtensionMethods
{
	public static void DestroyThisGameObject (this GameObject go, float time)
	{
		GameObject.Destroy(go, time);
	}
	
	
	public static void DestroyThisGameObject (this GameObject go)
	{
		GameObject.Destroy(go);
	}
}

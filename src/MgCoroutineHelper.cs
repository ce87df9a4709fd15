/*
 * Waits the given seconds of scaled time, then invokes the callback once; run it with
 * StartCoroutine.
 */
using System;
using System.Collections;
using UnityEngine;

// Coroutine helpers.
public static class MgCoroutineHelper
{
	public static IEnumerator WaitThenCallback(float seconds, Action callback)
	{
		yield return new WaitForSeconds(seconds);
		callback();
	}
}

/*
 * PlayMaker action that loads a prefab from Resources at prefabPath followed by prefabName,
 * instantiates it, and stores the new object in storeObject. With a spawn point, a set position is
 * an offset from the spawn point and a set rotation replaces the spawn point's own; without one,
 * both are absolute and default to zero. If loading fails it logs a message and finishes without
 * spawning.
 */
using System;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ELTELIO")]
	[Tooltip("Creates a Game Object, usually from a Prefab.")]
    public class ELTELIO_LoadPrefab : FsmStateAction
		{
		[RequiredField]
			public FsmString prefabName;
			public FsmString prefabPath;

			[Tooltip("Optional Spawn Point.")]
		public FsmGameObject spawnPoint;
		
		public FsmGameObject[] spawnPoints;
		
		public UnityEngine.GameObject[] spawnPointsaa;
		
		
		
		
		[Tooltip("Position. If a Spawn Point is defined, this is used as a local offset from the Spawn Point position.")]
		public FsmVector3 position;
		
		[Tooltip("Rotation. NOTE: Overrides the rotation of the Spawn Point.")]
		public FsmVector3 rotation;
		
		[UIHint(UIHint.Variable)]
		[Tooltip("Optionally store the created object.")]
			public FsmGameObject storeObject;
		
		public override void Reset()
		{
			 prefabName = null;
			prefabPath = null;
			 spawnPoint = null;
			// UseVariable with no variable chosen makes IsNone true, so by default OnEnter uses
			// the spawn point's position and rotation, or zero.
			position = new FsmVector3 { UseVariable = true };
			rotation = new FsmVector3 { UseVariable = true };
			
			storeObject = null;
		}
		
		public override void OnEnter()
		{
			// The strings are joined with no separator, so prefabPath needs its own trailing
			// slash.
			UnityEngine.GameObject prefab = UnityEngine.Resources.Load<UnityEngine.GameObject>(prefabPath.Value+prefabName.Value);
			if (prefab == null)
			{
				UnityEngine.Debug.Log("can´t load prefab");
				Finish();
				return;
			}
			
			if (prefab != null)
			{
				UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;
				UnityEngine.Vector3 euler = UnityEngine.Vector3.zero;
				
		if (spawnPoint.Value != null)
				{
					pos = spawnPoint.Value.transform.position;
					
					if (!position.IsNone)
					{
						pos += position.Value;
					}
					
					euler = rotation.IsNone ? spawnPoint.Value.transform.eulerAngles : rotation.Value;
				}
				else
				{
					if (!position.IsNone)
					{
						pos = position.Value;
					}
					
					if (!rotation.IsNone)
					{
						euler = rotation.Value;
					}
				}
				UnityEngine.GameObject newGo = UnityEngine.Object.Instantiate(prefab, pos, UnityEngine.Quaternion.Euler(euler));
				
				
				storeObject.Value = newGo;
			}
			
			Finish();
	}
}
}

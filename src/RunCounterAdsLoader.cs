using UnityEngine;

/// <summary>
/// Скрипт запускающий <see cref="CounterAdsLoader"/>.
/// </summary>
public class RunCounterAdsLoader : MonoBehaviour
{
    /// <summary>
    /// Run Loader only for UnityEditor
    /// </summary>
    public bool RunOnlyInEditor;
    
	// Use this for initialization
	private void Start () 
	{
        if (RunOnlyInEditor)
        {
#if !UNITY_EDITOR
            return;
#endif
        }
        
        CounterAdsLoader.Run();
	}
}

/*
 * Calls RateUIViewModeLoader.Run once when this component starts.
 */
using UnityEngine;

public class RunRateUIViewLoader : MonoBehaviour
{
    void Start()
    {
        RateUIViewModeLoader.Run();
    }
}

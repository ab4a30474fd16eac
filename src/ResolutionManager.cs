/*
 * Calls updateScreenSize each time the component is enabled.
 */
using UnityEngine;

public class ResolutionManager : MonoBehaviour
{
    public int DesignResolutionWidth = 1920;

    void OnEnable ()
    {
        this.updateScreenSize ();
    }

    public void updateScreenSize ()
    {
    }
}
